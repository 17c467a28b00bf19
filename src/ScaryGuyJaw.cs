using UnityEngine;

/// <summary>
/// Slides the jaw between its authored closed position and jawOpen over the given durations.
/// </summary>
public class ScaryGuyJaw : MonoBehaviour {

	Vector3 localJawPosition = Vector3.zero;
	Vector3 jawClosed = Vector3.zero;
	public Vector3 jawOpen = new Vector3(0f, -0.0049f, -0.0013f);
	bool open = false;

	public float durationUntilOpen = 0.5f;
	public float durationUntilClosed = 0.5f;
	/// <summary>
	/// Starting at durationUntilClosed (set in Awake) means the first frame shows the jaw fully closed.
	/// </summary>
	float currentDuration = 1f;

	// Use this for initialization
	void Awake () {
		currentDuration = durationUntilClosed;
		localJawPosition = transform.localPosition;

		// The authored local position is taken as the closed pose.
		jawClosed = localJawPosition;
	}

	void Start () {
	}

	public void OpenJaw(bool boolean){
		open = boolean;
		// Restarts the timer so each press animates from the opposite pose.
		currentDuration = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (open) {
			// Lerp clamps t at 1, so once finished the pose holds. For example, 0.25 of a
			// 0.5-second open is halfway.
			float t = currentDuration / durationUntilOpen;
			transform.localPosition = Vector3.Lerp (jawClosed, jawOpen,  t);
			currentDuration += Time.deltaTime;
		} else {
			float t = currentDuration / durationUntilClosed;
			transform.localPosition = Vector3.Lerp (jawOpen, jawClosed, t);
			currentDuration += Time.deltaTime;
		}
	}
}
