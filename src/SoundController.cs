/*
 * Loads the music clip into this object's AudioSource with looping off and seeks it to
 * startAtTimeStamp in Start. It plays the clip when DemoEvents.onDemoStart fires and unsubscribes
 * on destroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class SoundController : MonoBehaviour {
	public AudioClip music;
	AudioSource asrc;
    public float startAtTimeStamp;
	// Use this for initialization
	void Awake () {
		asrc = gameObject.GetComponent<AudioSource>();
		asrc.clip = music;
        asrc.loop = false;		
		DemoEvents.onDemoStart += DemoStart;

	}

    void Start(){
        asrc.time=startAtTimeStamp;   
    }
	void DemoStart () {
			asrc.Play();
	}

	void Update () {
		
	}
	void OnDestroy () {
		DemoEvents.onDemoStart -= DemoStart;
	}
}
