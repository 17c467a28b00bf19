/*
 * Maps key presses to the character's animator triggers, its jaw, a particle system, and the
 * camera shake and flash singletons. The animator and jaw are looked up in the children during
 * Start. The particle system comes from the vomitorium field.
 */
using UnityEngine;

public class ScaryGuyController : MonoBehaviour {

	public ParticleSystem vomitorium;
	Animator animator;
	ScaryGuyJaw sgj;
	CameraShaker cShaker;

	// Use this for initialization
	void Start () {


		animator = gameObject.GetComponentInChildren<Animator> ();
		sgj = gameObject.GetComponentInChildren<ScaryGuyJaw> ();
	}

	public void FlashCamera(){
		CameraFlash.instance.FlashToggle ();
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown (KeyCode.Alpha1))
			animator.SetTrigger ("ani1");

		if (Input.GetKeyDown (KeyCode.Alpha2))
			animator.SetTrigger ("ani2");

		if (Input.GetKeyDown (KeyCode.Alpha3))
			animator.SetTrigger ("ani3");

		if (Input.GetKeyDown (KeyCode.Alpha4))
			animator.SetTrigger ("ani4");

		if (Input.GetKeyDown (KeyCode.Alpha5))
			animator.SetTrigger ("ani5");

		if (Input.GetKeyDown (KeyCode.Alpha6))
			animator.SetTrigger ("ani6");

		if (Input.GetKeyDown (KeyCode.A))
			sgj.OpenJaw (true);

		if (Input.GetKeyDown (KeyCode.S))
			sgj.OpenJaw (false);

		if (Input.GetKeyDown (KeyCode.D))
			vomitorium.Play ();

		if (Input.GetKeyDown (KeyCode.F))
			vomitorium.Stop ();

		if (Input.GetKeyDown (KeyCode.G))
			CameraShaker.instance.shake =true;

		if (Input.GetKeyDown (KeyCode.Z))
			animator.SetTrigger("walkOn");

		if (Input.GetKeyDown (KeyCode.X))
			animator.SetTrigger("walkOff");

		if (Input.GetKeyDown (KeyCode.Q))
			CameraFlash.instance.FlashToggle ();

		// W toggles the camera flash together with every EyeFlash in this object's hierarchy, so
		// the flashes change state at the same moment.
		if (Input.GetKeyDown (KeyCode.W)) {
			CameraFlash.instance.FlashToggle ();
			foreach (EyeFlash ef in gameObject.GetComponentsInChildren<EyeFlash>()) {
				ef.FlashToggle ();
			}
		}
	}
}
