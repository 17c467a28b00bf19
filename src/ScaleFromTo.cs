/*
 * Grows the object's local scale from start to target between two audio stamps with quadratic
 * easing, then removes itself at the end stamp. Both stamps are shifted by the root's scene start
 * time.
 */
using UnityEngine;

public class ScaleFromTo : MonoBehaviour {

	public float startTimeStamp = 0f;
	public float endTimeStamp = 0f;
    public Vector3 target = Vector3.one;
    public Vector3 start = Vector3.zero;
    AudioSource asrc;
	// Use this for initialization

	void Awake () {
		transform.localScale = start;		
	}

	void Start(){
		SceneStartTime sceneStart = transform.root.gameObject.GetComponent<SceneStartTime>();
		if(sceneStart != null){
			startTimeStamp += sceneStart.sceneStartTime;
			endTimeStamp +=   sceneStart.sceneStartTime;
		}
		asrc = DemoController.Instance().MAIN_AUDIOSOURCE;
	}
	
    void ScaleObject(){
       
        // Squaring eases the growth in, so halfway through the span gives a quarter of the way
        // from start to target.
        float t = (asrc.time - startTimeStamp) / (endTimeStamp - startTimeStamp);
        t = t * t;
        transform.localScale = Vector3.Lerp(start, target, t);
        if (asrc.time >= endTimeStamp) {
            Destroy(this);
        }
    }

	// Update is called once per frame
	void Update () {
        if (asrc.time >= startTimeStamp)
            ScaleObject();
	}
}
