/*
 * Pulses the colour, or emission colour, of a model's child renderers through one shared copy of a
 * material, leaving out any renderer whose material name contains "EYE". The effect starts from
 * Start, the demo-start event or a start time stamp shifted by the scene's start time; Init
 * chooses the material and Flash installs the copy. With setColorOnly, Flash instead paints the
 * copy in colors[1] once and removes the component. Otherwise LateUpdate runs a half-cycle timer
 * and an overall timer. A positive completeDuration, once passed, puts the original material back
 * on non-eye renderers; it and endTimeStamp both destroy the component.
 */
using UnityEngine;

public class ColorFlasherSkull : MonoBehaviour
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
    public float completeDuration = -1;
    public float intencity = 0.05f;

    public bool startAtTimeStamp = false;
    public float startTimeStamp = 50.0f;
    public bool endAtTimeStamp = false;
    public float endTimeStamp = 60.0f;

    public bool resetMaterialWhenDone = true;

    /// <summary>
    /// While true, the fade starts from the copy's current colour instead of a palette entry.
    /// </summary>
    bool firstIteration = true;

    AudioSource asrc;

    public bool useEmissiveColor = false;
    public bool solveFlickering = false;
    /// <summary>
    /// Turns the effect into a one-time recolour; colors still needs at least two entries.
    /// </summary>
    public bool setColorOnly = false;

    public void Flash(Renderer[] renderers, Color[] colors, float completeDuration, float intencity, Material effectMaterial)
    {

        this.renderers = renderers;
        this.colors = colors;
        this.completeDuration = completeDuration;
        this.intencity = intencity;
        this.effectMaterial = effectMaterial;
        _material_INSTANCED = Instantiate(effectMaterial);
        if (solveFlickering)
        {
            // Turns off GPU instancing on the copy.
            _material_INSTANCED.enableInstancing = false;
        }
        for (int i = 0; i < renderers.Length; i++)
        {
            // Renderers with "EYE" in their material name keep their own material throughout.
            if (!renderers[i].material.name.Contains("EYE"))
            {
                renderers[i].material = _material_INSTANCED;
                if(setColorOnly)
                {
                    _material_INSTANCED.color = colors[1];
                }
            }
        }
        if(setColorOnly)
        {
            // startEffect is never set on this path, so no reset runs; the renderers keep the
            // recoloured copy.
            Destroy(this);
            return;
        }
        startEffect = true;
    }

    public Material GetInstancedMaterial()
    {
        return _material_INSTANCED;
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
        asrc = DemoController.Instance().MAIN_AUDIOSOURCE;
        SceneStartTime sst = transform.root.gameObject.GetComponent<SceneStartTime>();

        if (sst != null)
        {
            // For example, a start of 50 in a scene starting at 30 s fires at 80 s of audio.
            startTimeStamp += sst.sceneStartTime;
            endTimeStamp += sst.sceneStartTime;
        }

        if (!onDemoStart && !startAtTimeStamp)
        {
            Init();
        }
    }

    void Init()
    {
        if (effectMaterial == null)
        {
            // If the first child renderer is an eye, its material becomes the effect material.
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
                        // The same name test as in Flash keeps eye renderers out of the reset.
                        if (!renderers[i].material.name.Contains("EYE"))
                        {
                            renderers[i].material = effectMaterial;
                        }
                    }
                }

                Destroy(this);
            }
            else
            {
                if (intencityDuration > intencity)
                {
                    firstIteration = false;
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

                // After the reset above, intencityDuration never exceeds intencity, so phase lies
                // in 0 to 1. For example, 0.03 / 0.05 gives 0.6.
                float phase = intencityDuration / intencity;

                // Odd colorMod fades colors[0] to colors[1], even fades back. The first half-cycle
                // has colorMod 0, so it fades from the copy's colour to colors[0].
                Color newColor = (colorMod % 2 == 1 ?
                                  Color.Lerp(firstIteration ? _material_INSTANCED.color : colors[0], colors[1], phase) :
                                  Color.Lerp(firstIteration ? _material_INSTANCED.color : colors[1], colors[0], phase));

                if (useEmissiveColor)
                {
                    _material_INSTANCED.SetColor("_EmissionColor", newColor);
                }
                else
                {
                    _material_INSTANCED.color = newColor;
                }

                intencityDuration += Time.deltaTime;
                currentDuration += Time.deltaTime;
            }
        }

        if (endAtTimeStamp && asrc.time >= endTimeStamp)
        {
            Destroy(this);
            // Destroy is deferred to the end of the frame, so this still runs.
            startEffect = false;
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
