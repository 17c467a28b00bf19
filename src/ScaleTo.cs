/*
 * Scales the object from start to target over totalDuration seconds of frame time, then removes
 * itself. It begins either immediately or once the main audio track reaches a stamp shifted by the
 * root's scene start time.
 */
using UnityEngine;

public class ScaleTo : MonoBehaviour {

    public Vector3 target = Vector3.one;
    public Vector3 start = Vector3.zero;
    public float totalDuration = 1f; 
    float duration = 0f;

	public bool useTimeStamp = false;
	public float startTimeStamp = 0f;
	AudioSource asrc;

	void Awake () {
        transform.localScale = start;		
	}

	void Start(){
		SceneStartTime sceneStart = transform.root.gameObject.GetComponent<SceneStartTime>();
		if(sceneStart != null){
			startTimeStamp += sceneStart.sceneStartTime;
		}
		asrc = DemoController.Instance().MAIN_AUDIOSOURCE;
	}

    void ScaleObject(){
       
        float t = duration / totalDuration;
        transform.localScale = Vector3.Lerp(start, target, t);
        // Destroy takes effect after this frame, so the final step, with t at 1 or more, is still
        // applied.
        if (totalDuration <= duration) {
            Destroy(this);
        }
        duration += Time.deltaTime;
    }

	void Update () {
		if (useTimeStamp) {
			if (asrc.time >= startTimeStamp)
				ScaleObject ();
		} else {
			ScaleObject ();
		}
	}
}
