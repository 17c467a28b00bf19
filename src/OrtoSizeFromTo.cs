/*
 * Sets the camera's orthographic size between startAt and endAt by how far the audio source has
 * played between startTimeStamp and endTimeStamp. It starts at once or on the demo start event;
 * without useCameraAudioSource, Update changes nothing.
 */
using UnityEngine;

public class OrtoSizeFromTo : MonoBehaviour
{

    public float startAt;
    public float endAt;
    
    public float duration = 10f;

    public float startTimeStamp = 2f;
    public float endTimeStamp = 60f;

	public bool useCameraAudioSource;
	public AudioSource asrc;

	bool startEffect;

	public bool onDemoStart;

	public Camera cameraTarget;
	
	public bool startFromCurrentPosition;

	void
	Awake()
	{
		if( cameraTarget == null )
			cameraTarget = gameObject.GetComponentInChildren<Camera>();
		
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
			startAt = cameraTarget.orthographicSize;
		}
	}

    void Start()
    {
		if( useCameraAudioSource )
		{
			if( asrc == null )
				asrc = Camera.main.gameObject.GetComponentInChildren<AudioSource>();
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
				if( Mathf.Clamp( asrc.time - startTimeStamp, 0f, endTimeStamp - startTimeStamp ) > 0f )
				{
					cameraTarget.orthographicSize = Mathf.Lerp( startAt, endAt, Mathf.Clamp( asrc.time - startTimeStamp, 0f, endTimeStamp - startTimeStamp ) / ( endTimeStamp - startTimeStamp ) );
				}
				
				if( asrc.time - startTimeStamp >= endTimeStamp - startTimeStamp )
				{
					// Stops once the span ends, so later changes to the size are left alone.
					startEffect = false;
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
