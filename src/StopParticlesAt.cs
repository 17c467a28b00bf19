/*
 * Stops the first ParticleSystem on this object or its children once the main audio time reaches
 * endTimeStamp, then removes this component so the check runs only once.
 */
using UnityEngine;

public class StopParticlesAt : MonoBehaviour {

    AudioSource asrc;
    ParticleSystem ps;
    public float endTimeStamp;
    // Use this for initialization
    void Start () {
        if (asrc==null) asrc=DemoController.Instance().MAIN_AUDIOSOURCE;
        SceneStartTime sst = transform.root.gameObject.GetComponent<SceneStartTime>();
		if (sst!=null){
			// With a SceneStartTime on the root, endTimeStamp is relative to the scene: 5 with
			// sceneStartTime 40 becomes 45.
			endTimeStamp+=sst.sceneStartTime;
		}
        ps=gameObject.GetComponentInChildren<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		if (asrc.time>=endTimeStamp){
            ps.Stop();
            Destroy(this);
        }
	}
}
