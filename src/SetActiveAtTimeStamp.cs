/*
 * Turns every direct child of this object on once the main audio time reaches setActiveTrueAt, and
 * off once it reaches setActiveFalseAt. A value of -1 disables that switch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SetActiveAtTimeStamp : MonoBehaviour {

	public float setActiveTrueAt=-1;
	public float setActiveFalseAt=-1;
	AudioSource asrc;
	bool hasSetActiveTrue;
	bool hasSetActiveFalse;
	void Start () {
		asrc=DemoController.Instance().MAIN_AUDIOSOURCE;
	}
	
	// Update is called once per frame
	void Update () {
		// Each switch fires at most once. If both times have passed, the false pass runs second in
		// the same frame, so the children end inactive.
		if (!hasSetActiveTrue && asrc.time>=setActiveTrueAt && setActiveTrueAt!=-1){
			for (int i=0;i<transform.childCount;i++){
				transform.GetChild(i).gameObject.SetActive(true);	
			}
			hasSetActiveTrue=true;
		}
		if (!hasSetActiveFalse && asrc.time>=setActiveFalseAt && setActiveFalseAt!=-1){
			for (int i=0;i<transform.childCount;i++){
				transform.GetChild(i).gameObject.SetActive(false);	
			}
			hasSetActiveFalse=true;
		}
	}
}
