/*
 * Swings the object's local rotation between two Euler angles, each pass lasting intencity
 * seconds. It runs until a positive completeDuration elapses or until an end stamp on the main
 * audio track. The swing begins in Start, on the demo start event, or when the audio reaches
 * startTimeStamp. Flash restarts it from outside with new settings.
 */
using UnityEngine;

public class RotateBackAndForth : MonoBehaviour {


	public Vector3 startAt;
	public Vector3 endAt;
	public float completeDuration = -1f;
	public float intencity = 0.05f;
	float intencityDuration = 0f;
	float currentDuration = 0f;
	int passCount = 0;
	public bool onDemoStart = false;
	bool startEffect = false;

	public float startTimeStamp = 33f;
	public bool startAtTimeStamp = false;
	public float endTimeStamp = 50f;
	public bool stopAtTimeStamp = false;
	AudioSource asrc;

	/// <summary>
	/// Resets both timers but keeps passCount, so a restart continues in whichever direction the
	/// parity gives.
	/// </summary>
	public void Flash(float completeDuration, float intencity){
		this.completeDuration = completeDuration;
		this.intencity = intencity;
		intencityDuration = 0f;
		currentDuration = 0f;

		startEffect = true;
	}

	void Awake(){
		if (onDemoStart) {
			DemoEvents.onDemoStart += DemoStart;
		}
	}

	// Use this for initialization
	void Start () {
		if (!onDemoStart) {
			if (!startAtTimeStamp) {
				Init ();
			}
		}

		asrc = DemoController.Instance ().MAIN_AUDIOSOURCE;
	}

	void Init(){
		Flash (completeDuration, intencity);
	}

	void DemoStart(){
		Init ();
	}

	// Update is called once per frame
	void LateUpdate () {

		if (startAtTimeStamp) {
			if (asrc.time >= startTimeStamp) {
				Init ();
				startAtTimeStamp = false;
				// The extra increment flips the first pass so it runs from startAt toward endAt
				// instead of the reverse.
				passCount++;
			}
		}
		if (stopAtTimeStamp) {
			if (asrc.time >= endTimeStamp) {
				startEffect = false;
				Destroy (this);
			}
		}

		if (startEffect) {
			// A non-positive completeDuration, such as the default -1, makes the swing run until
			// it is stopped.
			if (completeDuration > 0 && currentDuration > completeDuration) {
				Destroy (this);
				return;
			}

			// At the end of each pass, the timer resets and passCount parity reverses the
			// direction.
			if (intencityDuration > intencity) {

				intencityDuration = 0f;
				passCount++;

			}
			float blendProcent = intencityDuration / intencity;

			if (passCount % 2 == 1) {
				transform.localRotation = Quaternion.Slerp (Quaternion.Euler (startAt), Quaternion.Euler (endAt), blendProcent);
			} else {
				transform.localRotation = Quaternion.Slerp (Quaternion.Euler (endAt), Quaternion.Euler (startAt), blendProcent);
			}

			intencityDuration += Time.deltaTime;
			currentDuration += Time.deltaTime;
		}

	}

	void OnDestroy(){
		if (onDemoStart) {
			DemoEvents.onDemoStart -= DemoStart;
		}
	}
}
