/*
 * Drives a character's animator and forward travel from the main audio track. After a start stamp
 * it moves forward each frame and switches to the lay, run and sit states as the audio passes each
 * stamp, until a stop stamp halts it. Start also calls DemoEvents.DemoStart, the event that
 * components here subscribe to through onDemoStart.
 */
using UnityEngine;

public class Runner : MonoBehaviour {

	public float runspeed = 1f;
	Animator animator;

	public float travleSpeed = 1f;

	public float timeStampToRun = 10f;
	bool isRunning = false;
	public float timeStampToLay = 0f;
	bool isLaying = false;

	public Transform headRigg;
	bool isSitting = false;
	Quaternion savedRotation = Quaternion.identity;
	public float timeStampToSit = 50f;

	public float stopTimeStamp = 50f;

	AudioSource asrc;

	float startTimeStamp = 0.1337f;

	void Awake(){

		animator = gameObject.GetComponentInChildren<Animator> ();
	}

	// Use this for initialization
	void Start () {
		asrc = DemoController.Instance().MAIN_AUDIOSOURCE;

		SceneStartTime sceneStart = transform.root.gameObject.GetComponent<SceneStartTime>();
		if(sceneStart != null){
			startTimeStamp += sceneStart.sceneStartTime;
		}

		DemoEvents.DemoStart ();
	}

	// Update is called once per frame
	void Update () {
		// Before the start stamp, which is shifted by the root's scene start time, nothing moves
		// or animates.
		if (asrc.time < startTimeStamp) {
			return;
		}
		
		animator.SetFloat ("runspeed", runspeed);
		transform.Translate (0, 0, travleSpeed * Time.smoothDeltaTime);

		// The checks run in the order lay, run, sit, so when several stamps have passed in one
		// frame the later state's animator flags win.
		if (asrc.time >= timeStampToLay && !isLaying) {
			animator.SetBool ("lay", true);
			animator.SetBool ("sit", false);
			animator.SetBool ("run", false);
			isLaying = true;
			travleSpeed = 0f;
		}

		if (asrc.time >= timeStampToRun && !isRunning) {
			animator.SetBool ("lay", false);
			animator.SetBool ("sit", false);
			animator.SetBool ("run", true);
			isRunning = true;
			travleSpeed = 2f;
		}

		if (asrc.time >= timeStampToSit) {
			if (!isSitting) {
				savedRotation = Quaternion.Euler(new Vector3(-33.877f,0f,0f));
				animator.SetBool ("sit", true);
				animator.SetBool ("run", false);
				isSitting = true;
				travleSpeed = 0f;
			} else {
				// After the sit switch, each frame eases the head rig toward a fixed local pose
				// and a saved rotation.
				headRigg.localPosition = Vector3.Lerp(headRigg.localPosition,new Vector3 (-0.007f, 0.000f, 0.058f),Time.smoothDeltaTime);
				headRigg.localRotation = Quaternion.Slerp (headRigg.localRotation, savedRotation, Time.smoothDeltaTime);
			}
		}

		if (asrc.time >= stopTimeStamp) {
			animator.SetFloat ("runspeed", 0);
			travleSpeed = 0f;
		}

	}
}
