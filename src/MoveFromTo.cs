/*
 * Moves localPosition from startAt to endAt, starting at once or on the demo start event. With
 * useCameraAudioSource, progress follows the main audio clock between two timestamps shifted by
 * the scene start time; otherwise it follows elapsed time over duration.
 */
using UnityEngine;

public class MoveFromTo : MonoBehaviour
{

    public Vector3 startAt;
    public Vector3 endAt;
    
    public float duration = 10f;

    public float startTimeStamp = 2f;
    public float endTimeStamp = 60f;

	public bool useCameraAudioSource;
	public AudioSource asrc;

	bool startEffect;

	public bool onDemoStart;
	public bool startFromCurrentPosition;

	float currentDuration;

	public bool useBeltalixSmoothLerp;


	void
	Awake()
	{
		if( onDemoStart )
		{
			DemoEvents.onDemoStart += DemoStart;
			startEffect = false;
		}
		else
		{
			startEffect = true;
		}

		if( startFromCurrentPosition )
		{
			startAt = transform.localPosition;
		}
	}

    void Start()
    {
		if( useCameraAudioSource )
		{
			if( asrc == null )
				asrc = DemoController.Instance().MAIN_AUDIOSOURCE;

			SceneStartTime sst = transform.root.gameObject.GetComponent<SceneStartTime>();
			if( sst != null )
			{
				startTimeStamp += sst.sceneStartTime;
				endTimeStamp += sst.sceneStartTime;
			}
		}
    }

	void
	DemoStart()
	{
		startEffect = true;
	}

    // Update is called once per frame
    void Update()
    {
		if( startEffect )
		{
			if( useCameraAudioSource )
			{
				// Progress is the clamped audio time past the start over the span: with 2 and 60,
				// audio time 31 gives 29 / 58 = 0.5, and nothing moves before startTimeStamp.
				if( Mathf.Clamp( asrc.time - startTimeStamp, 0f, endTimeStamp - startTimeStamp ) > 0f )
				{
					transform.localPosition = Vector3.Lerp( startAt, endAt, Mathf.Clamp( asrc.time - startTimeStamp, 0f, endTimeStamp - startTimeStamp ) / ( endTimeStamp - startTimeStamp ) );
				}
				
				if( asrc.time - startTimeStamp >= endTimeStamp - startTimeStamp )
				{
					startEffect = false;
				}
			}
			else
			{
				float lerp = currentDuration / duration;

				// Cubic easing: halfway through duration the object has covered 12.5% of the way.
				if( useBeltalixSmoothLerp )
					lerp = lerp * lerp * lerp;
				
				currentDuration += Time.deltaTime;
				
				// Vector3.Lerp clamps, so the object stays at endAt once duration has passed.
				transform.localPosition = Vector3.Lerp( startAt, endAt, lerp );
			}
		}
    }

	void
	OnDestroy()
	{
		DemoEvents.onDemoStart -= DemoStart;
	}
}
