/*
 * Rotates this object every frame by direction scaled by speed, either from the start or only
 * after the demo-start event fires. Start takes the main audio source from DemoController and
 * shifts endTimeStamp by the root's scene start time. Update then removes the component once the
 * audio time reaches that end time.
 */
using UnityEngine;

public class AutoRotator : MonoBehaviour
{
	public float speed = 1.337f;
	public Vector3 direction = Vector3.zero;
	public bool onDemoStart;
	public bool useLocalRotation;
	private bool startRotating = true;

	public bool stopAtTimeStamp;
	public float endTimeStamp;
	private AudioSource asrc;
	void Awake()
	{
		// While onDemoStart is set, rotation waits until DemoEvents.onDemoStart calls DemoStart.
		if (onDemoStart)
		{
			DemoEvents.onDemoStart += DemoStart;
			startRotating = false;
		}
	}

	void DemoStart()
	{
		startRotating = true;
	}

	void Start ()
	{
		asrc = DemoController.Instance().MAIN_AUDIOSOURCE;

		SceneStartTime sst = transform.root.gameObject.GetComponent<SceneStartTime>();
		if (sst != null)
		{
			// The end time is given relative to the scene, so the scene's start is added to
			// compare it with audio time, e.g. 5 + 40 = 45 seconds.
			endTimeStamp += sst.sceneStartTime;
		}
	}
	
	void Update () 
	{
		if (stopAtTimeStamp && asrc.time >= endTimeStamp)
		{
			Destroy(this);
		}

		if(startRotating)
		{
			// Slerp with t = deltaTime moves about a deltaTime fraction of direction*speed degrees
			// each frame, so at 60 fps each frame advances roughly 1/60 of that step, close to the
			// world-space branch's rate per second.
			if (useLocalRotation)
				transform.localRotation = Quaternion.Slerp (transform.localRotation, Quaternion.Euler (transform.localRotation.eulerAngles + (direction * speed)), Time.deltaTime);
			else
				transform.Rotate (direction * speed * Time.deltaTime);
		}
	}
	void OnDestroy()
	{
		// Removing a handler that was never added has no effect on a C# event, so this runs even
		// when onDemoStart is off.
		DemoEvents.onDemoStart -= DemoStart;
	}
}
