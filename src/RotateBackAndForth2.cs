/*
 * Between a start stamp and an end stamp on the main audio track, both shifted by the root's scene
 * start time, rotates the object back and forth between two Euler angles. Each leg takes
 * totalDuration seconds with smoothstep easing, and the component removes itself at the end stamp.
 */
using UnityEngine;

public class RotateBackAndForth2 : MonoBehaviour {

	AudioSource asrc;
	public float totalDuration = 1f;
	public Vector3 startRotation;
	public Vector3 endRotation;
	public bool startFromCurrentRotation = false;

	public float startTimeStamp = 0.0f;
	public float endTimeStamp = 0f;
	float duration = 0;

	bool dir = false;

	void Start(){
		SceneStartTime sceneStart = transform.root.gameObject.GetComponent<SceneStartTime>();
		if(sceneStart != null){
			startTimeStamp += sceneStart.sceneStartTime;
			endTimeStamp += sceneStart.sceneStartTime;
		}
		asrc = DemoController.Instance ().MAIN_AUDIOSOURCE;
	}

	// Update is called once per frame
	void Update () {
		if (asrc.time >= startTimeStamp) {
			if (startFromCurrentRotation) {
				startRotation = transform.localRotation.eulerAngles;
				startFromCurrentRotation = false;
			}

			float t = duration / totalDuration;
			// Smoothstep eases each leg, so a quarter of the way through a leg gives 0.15625 of
			// the turn.
			t = t * t * (3f - 2f * t);

			if (dir) {
				transform.localRotation = Quaternion.Slerp (Quaternion.Euler (endRotation), Quaternion.Euler (startRotation), t);
			} else {
				transform.localRotation = Quaternion.Slerp (Quaternion.Euler (startRotation), Quaternion.Euler (endRotation), t);
			}

			if (duration >= totalDuration) {
				duration = 0f;
				dir = !dir;
			} else {
				duration += Time.deltaTime;
			}
		}

		if (asrc.time >= endTimeStamp) {
			Destroy (this);
		}
			
	}
}
