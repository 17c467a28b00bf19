/*
 * Moves the object through keyframe positions timed against the main audio source's playback time.
 * Awake snaps to the first entry and either starts at once or waits for the demo start event. Each
 * Update interpolates between the current pair of entries and advances the pair when its time span
 * is used up. positionList and timeStamps are read by the same index, so they need matching
 * lengths of at least two.
 */
using UnityEngine;

public class PositionByList : MonoBehaviour {

	public Vector3[] positionList;
	public float[] timeStamps;

	AudioSource asrc;
	bool startEffect = false;
	public bool onDemoStart = false;
	int positionListIndex = 0;

	public bool smothLerp = false;
	public float smothLerpSpeed = 1f;

	public bool useLocalPosition = true;

	Vector3 newPosition = Vector3.zero;

	void Awake () {
		if (useLocalPosition) {
			transform.localPosition = positionList [0];
		} else {
			transform.position = positionList [0];
		}

		if (onDemoStart) {
			DemoEvents.onDemoStart += DemoStart;
			startEffect = false;
		} else {
			startEffect = true;
			positionListIndex = 1;
		}
	}

	// Use this for initialization
	void Start () {

		if (asrc == null) {
			asrc = DemoController.Instance ().MAIN_AUDIOSOURCE;
		}
	}

	/// <summary>
	/// Snaps to the entry at the current index, which is 0 on the first call, and sets the index to
	/// 1 so Update starts on the first segment.
	/// </summary>
	void DemoStart(){
		startEffect = true;
		if (useLocalPosition) {
			transform.localPosition = positionList [positionListIndex];
		} else {
			transform.position = positionList [positionListIndex];
		}
		positionListIndex = 1;
	}
	
	void Update () {
		if (startEffect) {

			// Progress is the time since the segment's start stamp, clamped to the segment length
			// and divided by it. For example, stamps 2 and 6 at time 3 give 0.25. Equal stamps
			// give 0/0, a NaN that the checks below skip.
			newPosition = Vector3.Lerp (positionList [positionListIndex - 1], positionList [positionListIndex], Mathf.Clamp (asrc.time - timeStamps [positionListIndex - 1], 0, (timeStamps [positionListIndex]) - (timeStamps [positionListIndex - 1])) / ((timeStamps [positionListIndex]) - timeStamps [positionListIndex - 1]));

			if (smothLerp) {
				if (!float.IsNaN (newPosition.x)) {
					if (useLocalPosition) {
						transform.localPosition = Vector3.Lerp (transform.localPosition, newPosition, Time.smoothDeltaTime * smothLerpSpeed);
					} else {
						transform.position = Vector3.Lerp (transform.position, newPosition, Time.smoothDeltaTime * smothLerpSpeed);
					}
				}
			} else {
				if (!float.IsNaN (newPosition.x)) {
					if (useLocalPosition) {
						transform.localPosition = newPosition;
					} else {
						transform.position = newPosition;
					}
				}
			}

			if (Mathf.Clamp (asrc.time - timeStamps [positionListIndex - 1], 0, (timeStamps [positionListIndex]) - (timeStamps [positionListIndex - 1])) >= (timeStamps [positionListIndex]) - (timeStamps [positionListIndex - 1])) {
				positionListIndex++;
				if (positionListIndex >= timeStamps.Length) {
					Destroy (this);
				}
			}
		}
	}

	void OnDestroy(){
		DemoEvents.onDemoStart -= DemoStart;
	}
}
