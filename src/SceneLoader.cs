/*
 * Loads the named scene once the main audio source's playback time reaches a stamp, then removes
 * itself so the load is requested only once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour {


	public float timeStampToLoadScene = 32f;
	public string sceneToLoad = "Runner";
	AudioSource asrc;

	void Awake () {
	}

	void Start(){
		asrc = DemoController.Instance().MAIN_AUDIOSOURCE;
	}

	void Update(){
		if (asrc.time >= timeStampToLoadScene) {
			SceneManager.LoadScene (sceneToLoad);
			Destroy (this);
		}
	}
}
