using UnityEngine;

/// <summary>
/// Turns the object through a list of Euler angles timed against the main audio source's playback
/// time. It starts at once or on the demo start event, and it can ease toward each keyed rotation
/// instead of snapping. rotationList and timeStamps share an index and need at least two entries.
/// </summary>
public class RotationByList : MonoBehaviour {

	public Vector3[] rotationList;
	public float[] timeStamps;

	AudioSource asrc;
	bool startEffect = false;
	public bool onDemoStart = false;
	int rotationListIndex = 0;

	public bool smothLerp = false;
	public float smothLerpSpeed = 1f;

	Quaternion newRotation = Quaternion.identity;

	void Awake () {
		transform.localRotation = Quaternion.Euler (rotationList [0]);

		if (onDemoStart) {
			DemoEvents.onDemoStart += DemoStart;
			startEffect = false;
		} else {
			startEffect = true;
			rotationListIndex = 1;
		}
	}

	// Use this for initialization
	void Start () {

		if (asrc == null) {
			asrc = DemoController.Instance ().MAIN_AUDIOSOURCE;
		}
	}

	/// <summary>
	/// Snaps to the entry at the current index and sets the index to 1, so Update runs the first
	/// segment from entry 0 to entry 1.
	/// </summary>
	void DemoStart(){
		startEffect = true;
		transform.localRotation = Quaternion.Euler(rotationList[rotationListIndex]);
		rotationListIndex = 1;
	}
	
	void Update () {
		if (startEffect) {

			newRotation = Quaternion.Slerp (Quaternion.Euler(rotationList [rotationListIndex - 1]), Quaternion.Euler(rotationList [rotationListIndex]), Mathf.Clamp (asrc.time - timeStamps [rotationListIndex - 1], 0, (timeStamps [rotationListIndex]) - (timeStamps [rotationListIndex - 1])) / ((timeStamps [rotationListIndex]) - timeStamps [rotationListIndex - 1]));

			// With smoothing, each frame moves only a fraction of the way toward the keyed
			// rotation, smoothDeltaTime times smothLerpSpeed, so the object trails the keys.
			if (smothLerp) {
				if (!float.IsNaN (newRotation.x)) {
					transform.localRotation = Quaternion.Lerp (transform.localRotation, newRotation, Time.smoothDeltaTime * smothLerpSpeed);
				}
			} else {
				if (!float.IsNaN (newRotation.x)) {
					transform.localRotation = newRotation;
				}
			}

			// Once the clamped elapsed time fills the segment, the next pair of entries is used.
			// After the last stamp the component removes itself.
			if (Mathf.Clamp (asrc.time - timeStamps [rotationListIndex - 1], 0, (timeStamps [rotationListIndex]) - (timeStamps [rotationListIndex - 1])) >= (timeStamps [rotationListIndex]) - (timeStamps [rotationListIndex - 1])) {
				rotationListIndex++;
				if (rotationListIndex >= timeStamps.Length) {
					Destroy (this);
				}
			}
		}
	}

	void OnDestroy(){
		DemoEvents.onDemoStart -= DemoStart;
	}
}
