/*
 * Pulses the colour, or the emission colour, of every child renderer between colors[0] and
 * colors[1] through one shared copy of a material. The effect starts in one of three ways: at once
 * from Start, from the DemoEvents.onDemoStart event, or when the main audio time reaches
 * startTimeStamp. Init picks the material, and Flash installs the copy and sets startEffect. From
 * then on LateUpdate runs two timers: one for the current half-cycle and one for the whole run.
 * The effect ends when a positive completeDuration is passed or endTimeStamp is reached, and the
 * component then destroys itself.
 */
using UnityEngine;

public class ColorFlasher2 : MonoBehaviour
{
    public Material effectMaterial;
    /// <summary>
    /// The copy made in Flash; every renderer holds it, so one colour write changes them all.
    /// </summary>
    Material _material_INSTANCED;
    Renderer[] renderers;
    public Color[] colors;
    /// <summary>
    /// Time spent in the current half-cycle; it is reset to zero once it passes intencity.
    /// </summary>
    float intencityDuration = 0;
    float currentDuration = 0;
    /// <summary>
    /// Counts finished half-cycles; its parity picks which way the lerp runs.
    /// </summary>
    int colorMod = 0;
    int colorIndex = 0;
    public bool onDemoStart = false;
    bool startEffect = false;
    /// <summary>
    /// A value of zero or less sets no time limit, so only endTimeStamp or destruction ends the
    /// effect.
    /// </summary>
    public float completeDuration = -1;
    /// <summary>
    /// Length in seconds of one half-cycle, the fade from one colour to the other.
    /// </summary>
    public float intencity = 0.05f;

    public bool startAtTimeStamp = false;
    public float startTimeStamp = 50.0f;
    public bool endAtTimeStamp = false;
    public float endTimeStamp = 60.0f;

    public bool resetMaterialWhenDone = true;

    /// <summary>
    /// While true, the lerp starts from the copy's current colour rather than a palette entry, so
    /// the effect fades in from whatever colour the material had.
    /// </summary>
    bool firstIteration = true;

    AudioSource asrc;

    public bool useEmissiveColor = false;
    public bool solveFlickering = false;

    public void Flash(Renderer[] renderers, Color[] colors, float completeDuration, float intencity, Material effectMaterial)
    {
        this.renderers = renderers;
        this.colors = colors;
        this.completeDuration = completeDuration;
        this.intencity = intencity;
        this.effectMaterial = effectMaterial;
        // The original stays in effectMaterial so it can be put back when the effect completes.
        _material_INSTANCED = Instantiate(effectMaterial);
        if(solveFlickering)
        {
            _material_INSTANCED.enableInstancing = false;
        }
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material = _material_INSTANCED;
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
            // Time stamps are relative to the scene. For example, a startTimeStamp of 50 with a
            // sceneStartTime of 30 fires at 80 s of audio.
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
        if(effectMaterial == null)
        {
            // With no material set, the first child renderer's material is used.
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
        if(startAtTimeStamp  && asrc.time >= startTimeStamp)
        {
            // Cleared first so that Init runs only once.
            startAtTimeStamp = false;
            Init();
        }

        if (startEffect)
        {
            if ((completeDuration > 0 && currentDuration > completeDuration))
            {
                if(resetMaterialWhenDone)
                {
                    for (int i = 0; i < renderers.Length; i++)
                    {
                        renderers[i].material = effectMaterial;
                    }
                }

                // Destroy removes only this component. When resetMaterialWhenDone is false, the
                // renderers keep the copy in its last colour.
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

                // The check above has just reset any overrun, so phase stays between 0 and 1. For
                // example, with intencity 0.05 and intencityDuration 0.02, phase is 0.4.
                float phase = intencityDuration / intencity;

                // Odd colorMod fades colors[0] to colors[1], and even colorMod fades back; colors
                // needs at least two entries. In the first half-cycle colorMod is 0, so the fade
                // runs from the copy's colour to colors[0]. When .color is the property being
                // written, that start point is last frame's result.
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
                
                // Timers advance after the write, so the first frame uses phase 0.
                intencityDuration += Time.deltaTime;
                currentDuration += Time.deltaTime;
            }
        }

        if(endAtTimeStamp && asrc.time >= endTimeStamp)
        {
            Destroy(this);
            // Destroy takes effect at the end of the frame, so this line still runs and stops any
            // further animation.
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
