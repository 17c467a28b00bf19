/*
 * Gives a scene root its time offset on the shared audio track, which the timed components here
 * add to their stamps.
 */
using UnityEngine;

public class SceneStartTime : MonoBehaviour {

	public bool debugingScene;
	public float sceneStartTime;

	void Awake () {
		if (!debugingScene) {
			string[] sceneTimeStamps = DemoController.SCENE_LOAD;

			foreach (string scene in sceneTimeStamps) {
				if (scene.Contains (gameObject.name)) {
					// The text between the entry's first colon and any second colon is parsed as
					// the offset, and a later matching entry overwrites an earlier one.
					sceneStartTime = float.Parse (scene.Split(new string [] {":"},System.StringSplitOptions.None)[1]);
				}
			}
		}
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
