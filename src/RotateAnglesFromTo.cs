using UnityEngine;

/// <summary>
/// Rotates between startTimeStamp and endTimeStamp on the soundtrack, offset from startAt by the
/// endAt angles.
/// </summary>
public class RotateAnglesFromTo : MonoBehaviour {

	public Vector3 startAt;
	public Vector3 endAt;
	public float duration = 10f;
	public float startTimeStamp = 2f;
	public float endTimeStamp = 60f;

	public bool useCameraAudioSource;
	public AudioSource asrc;

	bool startEffect = false;
	public bool onDemoStart = false;

	void Awake(){
		transform.localRotation = Quaternion.Euler (startAt);

		if (onDemoStart) {
			DemoEvents.onDemoStart += DemoStart;
			startEffect = false;
		}
		else
			startEffect = true;
	}

	// Use this for initialization
	void Start () {
		if (useCameraAudioSource) {
			if (asrc == null) {
				asrc = DemoController.Instance ().MAIN_AUDIOSOURCE;
			}
		}
	}

	void DemoStart(){
		startEffect = true;
	}
	// Update is called once per frame
	void Update () {
		if (startEffect) {
			if (useCameraAudioSource) {

				// The clamp is above 0 only after startTimeStamp, so nothing is written before
				// then.
				if (Mathf.Clamp (asrc.time - startTimeStamp, 0, endTimeStamp - startTimeStamp) > 0) {
					// From startAt the three lines turn about the object's own x, y and z axes in
					// turn. Progress runs 0 to 1, e.g. 5 seconds into a span of 10 gives half of
					// each endAt angle.
					transform.localRotation = Quaternion.Euler (startAt) * Quaternion.AngleAxis (Mathf.Clamp (asrc.time - startTimeStamp, 0, endTimeStamp - startTimeStamp) / (endTimeStamp - startTimeStamp) * endAt.x, Vector3.right);
					transform.localRotation *= Quaternion.AngleAxis (Mathf.Clamp (asrc.time - startTimeStamp, 0, endTimeStamp - startTimeStamp) / (endTimeStamp - startTimeStamp) * endAt.y, Vector3.up);
					transform.localRotation *= Quaternion.AngleAxis (Mathf.Clamp (asrc.time - startTimeStamp, 0, endTimeStamp - startTimeStamp) / (endTimeStamp - startTimeStamp) * endAt.z, Vector3.forward);
				}
				// Stops updating once the span has elapsed, leaving the last rotation in place.
				if (asrc.time - startTimeStamp >= endTimeStamp - startTimeStamp) {
					startEffect = false;
				}
			}

		}
	}

	void OnDestroy(){
		DemoEvents.onDemoStart -= DemoStart;
	}
}
