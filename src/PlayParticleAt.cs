/*
 * Waits until the main audio source's playback time reaches a start stamp, shifted by the root's
 * scene start time if there is one, then plays the first child particle system once and removes
 * itself.
 */
using UnityEngine;

public class PlayParticleAt : MonoBehaviour {

	AudioSource asrc;
	public float startTimeStamp = 0f;
	ParticleSystem ps;

	// Use this for initialization
	void Start () {

		if (asrc == null) {
			asrc = DemoController.Instance ().MAIN_AUDIOSOURCE;
		}

		SceneStartTime sceneStart = transform.root.gameObject.GetComponent<SceneStartTime>();
		if(sceneStart != null){
			startTimeStamp += sceneStart.sceneStartTime;
		}
		ps = gameObject.GetComponentInChildren<ParticleSystem> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (asrc.time >= startTimeStamp) {
			ps.Play ();
			Destroy (this);
		}
	}

}
