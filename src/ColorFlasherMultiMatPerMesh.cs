/*
 * Pulses every material slot of every child renderer between colors[0] and colors[1], using one
 * shared copy of a material. Start, the demo-start event or a start time stamp calls Init, which
 * calls Flash; Flash fills every slot with the copy and sets startEffect. LateUpdate then lerps
 * the colour each frame. When started by time stamp, the whole window from startTimeStamp to
 * endTimeStamp becomes a single fade. The component ends by restoring effectMaterial and
 * destroying itself once a positive completeDuration is passed; reaching endTimeStamp only freezes
 * the colour.
 */
using UnityEngine;

public class ColorFlasherMultiMatPerMesh : MonoBehaviour
{
    public Material effectMaterial;
    Material _material_INSTANCED;
    Renderer[] renderers;
    public Color[] colors;
    float intencityDuration = 0;
    float currentDuration = 0;
    int colorMod = 0;
    int colorIndex = 0;
    public bool onDemoStart = false;
    bool startEffect = false;
    /// <summary>
    /// Zero or less means no time limit.
    /// </summary>
    public float completeDuration = -1;
    public float intencity = 0.05f;

    public bool startAtTimeStamp = false;
    public float startTimeStamp = 50.0f;
    public bool endAtTimeStamp = false;
    public float endTimeStamp = 60.0f;

    public bool resetMaterialWhenDone = true;

    AudioSource asrc;

    /// <summary>
    /// Public so that the colour in use shows in the Inspector.
    /// </summary>
    public Color dbgColor = Color.black;

    public void Flash(Renderer[] renderers, Color[] colors, float completeDuration, float intencity, Material effectMaterial)
    {
        this.renderers = renderers;
        this.colors = colors;
        this.completeDuration = completeDuration;
        this.intencity = intencity;
        this.effectMaterial = effectMaterial;
        _material_INSTANCED = Instantiate(effectMaterial);
        for (int i = 0; i < renderers.Length; i++)
        {
            // sharedMaterials supplies the slot count; each slot is overwritten with the copy, and
            // the array is assigned back because editing the returned array alone does not change
            // the renderer.
            Material[] materials = renderers[i].sharedMaterials;
            for (int j = 0; j < materials.Length; j++)
            {
                materials[j] = _material_INSTANCED;
            }
            renderers[i].materials = materials;
        }
        startEffect = true;
    }

    void Awake()
    {
        if (onDemoStart)
        {
            DemoEvents.onDemoStart += DemoStart;
        }
    }

    void Start()
    {
        // The audio comes from the main camera's children. No SceneStartTime offset is applied, so
        // the stamps are absolute track times.
        asrc = Camera.main.gameObject.GetComponentInChildren<AudioSource>();

        if (!onDemoStart && !startAtTimeStamp)
        {
            Init();
        }
    }

    void Init()
    {
        if (effectMaterial == null)
        {
            effectMaterial = gameObject.GetComponentInChildren<Renderer>().material;
        }

        Flash(gameObject.GetComponentsInChildren<Renderer>(), colors, completeDuration, intencity, effectMaterial);
    }

    void DemoStart()
    {
        Init();
    }

    void LateUpdate()
    {
        if (startAtTimeStamp && asrc.time >= startTimeStamp)
        {
            startAtTimeStamp = false;
            // The window becomes one half-cycle. With a start of 50 and an end of 60, both values
            // are 10, so the sprite fades from colors[1] to colors[0] over 10 s. The end check
            // runs before the half-cycle check, so it ends the effect before a second fade begins.
            completeDuration = endTimeStamp - startTimeStamp;
            intencity = completeDuration;
            Debug.Log(completeDuration + " " + intencity + " started");
            Init();
        }

        if (startEffect)
        {
            if ((completeDuration > 0 && currentDuration > completeDuration))
            {
                if (resetMaterialWhenDone)
                {
                    for (int i = 0; i < renderers.Length; i++)
                    {
                        Material[] materials = renderers[i].sharedMaterials;
                        for (int j = 0; j < materials.Length; j++)
                        {
                            // Every slot gets effectMaterial back, even slots that held other
                            // materials before Flash.
                            materials[j] = effectMaterial;
                        }
                        renderers[i].materials = materials;
                    }
                }

                Destroy(this);
            }
            else
            {
                if (intencityDuration > intencity)
                {
                    intencityDuration = 0;
                    colorMod++;
                    if (colorIndex != renderers.Length)
                    {
                        colorIndex++;
                    }
                    else
                    {
                        colorIndex = 0;
                    }
                }

                // The overrun was reset above, so phase stays between 0 and 1.
                float phase = intencityDuration / intencity;

                // Even colorMod, including the first half-cycle, fades colors[1] to colors[0]; odd
                // colorMod fades the other way.
                Color newColor = (colorMod % 2 == 1 ?
                                  Color.Lerp(colors[0], colors[1], phase) :
                                  Color.Lerp(colors[1], colors[0], phase));
                dbgColor = newColor;
                _material_INSTANCED.color = newColor;
                // The colour is also set through each renderer's material slots, which hold the
                // shared copy.
                for (int i = 0; i < renderers.Length; i++)
                {
                    for (int j = 0; j < renderers[i].materials.Length; j++)
                    {
                        renderers[i].materials[j].color = dbgColor;
                    }
                }
                intencityDuration += Time.deltaTime;
                currentDuration += Time.deltaTime;
            }
        }

        if (endAtTimeStamp && asrc.time >= endTimeStamp)
        {
            // Unlike completion, this leaves the copy and the last colour on the renderers and
            // keeps the component alive.
            startEffect = false;
            Debug.Log("ended");
        }
    }

    void OnDestroy()
    {
        if (onDemoStart)
        {
            DemoEvents.onDemoStart -= DemoStart;
        }
    }

}
