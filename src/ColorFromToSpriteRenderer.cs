/*
 * Fades the first child SpriteRenderer from startAt to endAt as the main audio time moves from
 * startTimeStamp to endTimeStamp. The fade runs only when useCameraAudioSource is set, and either
 * at once or after the demo-start event. The stamps are absolute track times, with no scene
 * offset.
 */
using UnityEngine;

public class ColorFromToSpriteRenderer : MonoBehaviour
{
    public Color startAt;
    public Color endAt;
    public float duration = 10.0f;

    public float startTimeStamp = 2.0f;
    public float endTimeStamp = 60.0f;

    public bool useCameraAudioSource;
    public AudioSource asrc;

    bool startEffect = false;

    public bool onDemoStart;

    public bool startFromCurrentColor;

    SpriteRenderer spriteRenderer;

    void Awake()
    {
        spriteRenderer = gameObject.GetComponentInChildren<SpriteRenderer>();

        if(onDemoStart)
        {
            DemoEvents.onDemoStart += DemoStart;
            startEffect = false;
        }
        else
        {
            startEffect = true;
        }

        if(startFromCurrentColor)
        {
            // The current colour is captured in Awake, before any fade writes.
            startAt = spriteRenderer.color;
        }
    }

    void Start()
    {
        // An audio source assigned in the Inspector is kept.
        if(useCameraAudioSource && (asrc == null))
        {
            asrc = DemoController.Instance().MAIN_AUDIOSOURCE;
        }
    }

    void DemoStart()
    {
        startEffect = true;
    }

    void Update()
    {
        if(startEffect && useCameraAudioSource)
        {
            // Before startTimeStamp the clamp gives 0, so the sprite keeps its own colour.
            if (Mathf.Clamp(asrc.time - startTimeStamp, 0, endTimeStamp - startTimeStamp) > 0)
            {
                // For example, with a start of 2, an end of 60 and audio at 31, the clamp gives 29
                // and 29 / 58 = 0.5.
                spriteRenderer.color = Color.Lerp(startAt, endAt, Mathf.Clamp(asrc.time - startTimeStamp, 0, endTimeStamp - startTimeStamp) / ((endTimeStamp - startTimeStamp)));
            }

            if (asrc.time - startTimeStamp >= endTimeStamp - startTimeStamp)
            {
                startEffect = false;
            }
        }
    }

    void OnDestroy()
    {
        // Removing a handler that was never added leaves the event unchanged.
        DemoEvents.onDemoStart -= DemoStart;
    }
}
