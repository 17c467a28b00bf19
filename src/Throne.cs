using UnityEngine;
using UnityEngine.SceneManagement;

public class Throne : MonoBehaviour {

	public float visibleOnTimeStamp = 52f;
	AudioSource asrc;
	// Use this for initialization
	void Start () {
		// Reads the AudioSource found under the main camera, not DemoController's source, so the
		// camera must carry one.
		asrc=Camera.main.gameObject.GetComponentInChildren<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if (asrc.time>=visibleOnTimeStamp){
			for (int i=0;i<transform.childCount;i++){
				//enable all gameobject which are childs of this object 
				transform.GetChild(i).gameObject.SetActive(true);
			}
			//destroy this script
			Destroy(this);
		}
	}
}
