/*
 * Pulses the colour of every child SpriteRenderer between colors[0] and colors[1] by writing
 * SpriteRenderer.color directly, without touching materials. The effect is started by Flash, which
 * only stores its inputs and sets startEffect. Flash is called from Start, from the demo-start
 * event through DemoStart, or from LateUpdate once the main audio time reaches timeStampToStartOn.
 * Each frame a lerp over one half-cycle of intencity seconds is written to all sprites. A positive
 * completeDuration, once passed, resets the sprites to colors[0] and destroys the component;
 * endTimeStamp destroys it without a reset.
 */
using UnityEngine;

public class ColorFlasherSpriteRenderer : MonoBehaviour
{
    SpriteRenderer[] spriteRenderers;
    public Color[] colors;
    public float completeDuration;
    public float intencity = 0.05f;
    float intencityDuration = 0;
    float currentDuration = 0;
    int colorMod = 0;
    int colorIndex = 0;
    public bool onDemoStart = false;
    bool startEffect = false;

    public bool startOnTimeStamp = false;
    /// <summary>
    /// Shifted in Start by the scene's start time, as endTimeStamp is.
    /// </summary>
    public float timeStampToStartOn = 0;

    AudioSource asrc;

    public bool endOnTimeStamp = false;
    public float endTimeStamp;


    public void Flash(SpriteRenderer[] spriteRenderers, Color[] colors,  float completeDuration, float intencity)
    {
        this.spriteRenderers = spriteRenderers;
        this.colors = colors;
        this.completeDuration = completeDuration;
        this.intencity = intencity;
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
        if (!onDemoStart && !startOnTimeStamp)
        {
            Flash(gameObject.GetComponentsInChildren<SpriteRenderer>(), colors, completeDuration, intencity);
        }

        // Both the start and the end time stamp read the audio source.
        if (startOnTimeStamp || endOnTimeStamp)
        {
            asrc = DemoController.Instance().MAIN_AUDIOSOURCE;
        }

        SceneStartTime sst = transform.root.gameObject.GetComponent<SceneStartTime>();

        if (sst != null)
        {
            timeStampToStartOn += sst.sceneStartTime;
            endTimeStamp += sst.sceneStartTime;
        }
    }

    void DemoStart()
    {
        // Unity's overloaded equality treats a destroyed component as null, so a late event call
        // does nothing.
        if (this != null)
        {
            Flash(gameObject.GetComponentsInChildren<SpriteRenderer>(), colors, completeDuration, intencity);
        }
    }

    void LateUpdate()
    {
        // When startOnTimeStamp is false, the && stops before asrc is read, so asrc may stay
        // unset.
        if (startOnTimeStamp && asrc.time >= timeStampToStartOn)
        {
            startOnTimeStamp = false;
            DemoStart();
        }

        if (startEffect)
        {
            // A completeDuration of zero or less flashes until the end time stamp or destruction;
            // when it ends the sprites are reset to colors[0].
            if (completeDuration > 0 && currentDuration > completeDuration)
            {
                for (int i =0; i < spriteRenderers.Length; i++)
                {
                    spriteRenderers[i].color = colors[0];
                }

                Destroy(this);
            }
            else
            {
                // The overrun time is discarded, not carried into the next half-cycle.
                if (intencityDuration > intencity)
                {
                    intencityDuration = 0;
                    colorMod++;
                    if (colorIndex != spriteRenderers.Length)
                    {
                        colorIndex++;
                    }
                    else
                    {
                        colorIndex = 0;
                    }
                }

                // For example, intencity 0.05 and intencityDuration 0.01 give phase 0.2.
                float phase = intencityDuration / intencity;

                // Needs at least two colours. Even colorMod, including the first half-cycle, fades
                // colors[1] to colors[0].
                Color newColor = (colorMod % 2 == 1 ?
                                  Color.Lerp(colors[0], colors[1], phase) :
                                  Color.Lerp(colors[1], colors[0], phase));

                for (int i = 0; i < spriteRenderers.Length; i++)
                {
                    spriteRenderers[i].color = newColor;
                }

                intencityDuration += Time.deltaTime;
                currentDuration += Time.deltaTime;
            }
        }

        if (endOnTimeStamp && asrc.time >= endTimeStamp)
        {
            // The sprites keep the colour written last.
            Destroy(this);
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
