/*
 * Rotates the object from a start Euler angle to an end Euler angle in step with the main audio
 * track between two stamps, both shifted by the root's scene start time. It removes itself once
 * the end stamp is reached.
 */
using UnityEngine;

public class RotateFromTo : MonoBehaviour {

	AudioSource asrc;

	public float startTimeStamp = 0.0f;
	public float endTimeStamp = 0f;

	public Vector3 startRotation;
	public Vector3 endRotation;
	public bool rotateFromCurrent = false;
	bool copiedCurrent = false;

	// Use this for initialization
	void Start () {

		if (asrc == null) {
			asrc = DemoController.Instance ().MAIN_AUDIOSOURCE;
		}

		SceneStartTime sceneStart = transform.root.gameObject.GetComponent<SceneStartTime>();
		if(sceneStart != null){
			startTimeStamp += sceneStart.sceneStartTime;
			endTimeStamp += sceneStart.sceneStartTime;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (asrc.time >= startTimeStamp) {

			if (rotateFromCurrent && !copiedCurrent) {
				copiedCurrent = true;
				startRotation = transform.localRotation.eulerAngles;
			}

			// Time maps linearly onto the span, so stamps 10 and 14 at time 11 give 0.25. Slerp
			// clamps t to the range 0 to 1.
			float t = (asrc.time - startTimeStamp) / (endTimeStamp - startTimeStamp);
			transform.localRotation = Quaternion.Slerp (Quaternion.Euler(startRotation), Quaternion.Euler(endRotation), t);
		}

		if (asrc.time >= endTimeStamp) {
			Destroy (this);
		}

	}
}
