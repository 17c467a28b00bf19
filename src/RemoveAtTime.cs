/*
 * Destroys its game object either after a fixed delay or once the main audio source's playback
 * time reaches a stamp, which is shifted by the root's scene start time.
 */
using UnityEngine;

public class RemoveAtTime : MonoBehaviour {

	public float seconds = 5f;
	// Use this for initialization
	void Start () {

        SceneStartTime sceneStart = transform.root.gameObject.GetComponent<SceneStartTime>();
        if (sceneStart != null) {
            timeStamp += sceneStart.sceneStartTime;
        }

        if (!useTimeStamp)
			Destroy (gameObject, seconds);

		if (useTimeStamp) {
			asrc = DemoController.Instance ().MAIN_AUDIOSOURCE;
		}
	}

	public bool useTimeStamp = false;
	public float timeStamp = 50f;
	AudioSource asrc;

	void Update(){
		// asrc stays null unless useTimeStamp is set, so the delay path never reaches this check.
		if (asrc != null) {
			if (asrc.time >= timeStamp) {
				Destroy (gameObject);
			}
		}
	}
}
