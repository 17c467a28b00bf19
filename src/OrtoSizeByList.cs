/*
 * Steps the camera's orthographic size through ortoSizeList by the main audio clock. It
 * interpolates between neighbouring sizes over the matching spans in timeStamps and removes itself
 * after the last span.
 */
using UnityEngine;

public class OrtoSizeByList : MonoBehaviour
{
    public Camera targetCamera;
    public float smothLerpSpeed = 1f;
    public float[] ortoSizeList;
    public float[] timeStamps;

    AudioSource asrc;

    bool startEffect;
    public bool onDemoStart;
    public int ortoSizeListIndex;

    public bool smothLerp;

    float newOrtoSize;

    void
    Awake()
    {
        if( targetCamera == null )
            targetCamera = Camera.main;

        targetCamera.orthographicSize = ortoSizeList[0];
        if( onDemoStart )
        {
            DemoEvents.onDemoStart += DemoStart;
            startEffect = false;
        }
        else
        {
            startEffect = true;
            // Update reads index - 1, so the index is 1 on both start paths.
            ortoSizeListIndex = 1;
        }
    }

    void Start()
    {

        if( asrc == null )
            asrc = DemoController.Instance().MAIN_AUDIOSOURCE;
    }

    void
    DemoStart()
    {
        startEffect = true;
        // The size is set from the inspector index before the index is reset to 1.
        targetCamera.orthographicSize = ortoSizeList[ortoSizeListIndex];
        ortoSizeListIndex = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if( startEffect )
        {
            // Example: timeStamps 0 and 10 with sizes 5 and 8 at audio time 4 give 4 / 10 = 0.4
            // and a size of 6.2.
            newOrtoSize = Mathf.Lerp( ortoSizeList[ortoSizeListIndex-1], ortoSizeList[ortoSizeListIndex], Mathf.Clamp( asrc.time - timeStamps[ortoSizeListIndex-1], 0f, timeStamps[ortoSizeListIndex] - timeStamps[ortoSizeListIndex-1] ) / ( timeStamps[ortoSizeListIndex] - timeStamps[ortoSizeListIndex-1] ) );

            if( smothLerp )
            {
                // With smothLerp the camera eases toward the computed size instead of jumping to
                // it.
                targetCamera.orthographicSize = Mathf.Lerp( targetCamera.orthographicSize, newOrtoSize, Time.smoothDeltaTime * smothLerpSpeed );
            }
            else
            {
                targetCamera.orthographicSize = newOrtoSize;
            }
            
            // Advances once the audio time reaches the end of the current span; reaching
            // timeStamps.Length ends the sequence.
            if( Mathf.Clamp( asrc.time - timeStamps[ortoSizeListIndex-1], 0f, timeStamps[ortoSizeListIndex] - timeStamps[ortoSizeListIndex-1] ) >= timeStamps[ortoSizeListIndex] - timeStamps[ortoSizeListIndex-1] )
            {
                ortoSizeListIndex++;

                if( ortoSizeListIndex >= timeStamps.Length )
                {
                    Destroy( this );
                }
            }
        }
    }

	void
	OnDestroy()
	{
		DemoEvents.onDemoStart -= DemoStart;
	}
}
