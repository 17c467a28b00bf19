/*
 * Holds public methods that each trigger a mix of flash, eye-flash, jaw and look-at effects
 * through the static CameraFlash and CameraShaker instances and the EyeFlash components under
 * scaryGuyController. All the flash methods and OpenJaw end by toggling the camera shake. When
 * startFromTimeStamp is positive, Awake starts a coroutine that moves this object's
 * PlayableDirector to that time two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class TimeLineController : MonoBehaviour {
    public float startFromTimeStamp = -1;
    public ScaryGuyController scaryGuyController;
	void Awake(){
        // The default of -1, or 0, leaves the director's time untouched.
        if (startFromTimeStamp>0){
            PlayableDirector pd = gameObject.GetComponent<PlayableDirector>();
            StartCoroutine(JumpInTime(2,startFromTimeStamp,pd));
        }
    }
    IEnumerator JumpInTime(float secondsUntilJump,float jumpToTimeStamp,PlayableDirector pd){
        // Waits secondsUntilJump of scaled game time before setting the director's time. A
        // startFromTimeStamp of 40 moves playback to 40 s two seconds after Awake.
        yield return new WaitForSeconds(secondsUntilJump);
        pd.time=jumpToTimeStamp;
    }
    // Use this for initialization
    void Start () {
		
	}
    public void Flash(){
        CameraFlash.instance.FlashToggle();
        CameraShake();
    }

    public void FlashSilhouette(){
        CameraFlash.instance.SetSilhouetteLightning();
        // These flags are not restored here. FlashToBlack, FlashHard and FlashHardest set both
        // flags themselves.
        CameraFlash.instance.onlyAffectSilhouetteLightSources=true;
        CameraFlash.instance.affectLightSources=true;
        CameraFlash.instance.FlashToggle();
        EyeFlash[] eyeflashes = scaryGuyController.gameObject.GetComponentsInChildren<EyeFlash>();
        foreach(EyeFlash ef in eyeflashes){
            ef.ForceDark();
        }
        CameraShake();

    }

    public void CameraShake(){
        CameraShaker.instance.ShakeToggle();
    }
    public void OpenJaw(){
        scaryGuyController.GetComponentInChildren<ScaryGuyJaw>().OpenJaw(true);
        // These values are written to the CameraShaker instance before the toggle and are not
        // restored afterwards.
        CameraShaker.instance.shakeStartDuration=2.5f;
        CameraShaker.instance.shakeDuration=5;
        CameraShaker.instance.shakeAmount=0.0035f;
        CameraShake();
    }
    public void LookTowardsSkull(){
        Camera.main.gameObject.GetComponentInParent<LookTowards>().lookTowards=true;
    }


    public void FlashToBlack(){
        CameraFlash.instance.affectLightSources=false;
        CameraFlash.instance.onlyAffectSilhouetteLightSources=false;
        // startColor stays black on the CameraFlash instance after this call.
        CameraFlash.instance.startColor=Color.black;
        CameraFlash.instance.ForceFlash(0.25f);
        EyeFlash[] eyeflashes = scaryGuyController.gameObject.GetComponentsInChildren<EyeFlash>();
        foreach(EyeFlash ef in eyeflashes){
            ef.ForceLight();
        }
        CameraShake();
    }
    public void FlashHard(){
        CameraFlash.instance.affectLightSources=true;
        CameraFlash.instance.onlyAffectSilhouetteLightSources=false;
        CameraFlash.instance.FlashToggle();
        EyeFlash[] eyeflashes = scaryGuyController.gameObject.GetComponentsInChildren<EyeFlash>();
        foreach(EyeFlash ef in eyeflashes){
            ef.FlashToggle();
        }
        CameraShake();
    }
    public void FlashHardest(){
        CameraFlash.instance.affectLightSources=true;
        CameraFlash.instance.onlyAffectSilhouetteLightSources=false;
        CameraFlash.instance.ForceFlash(15);
        EyeFlash[] eyeflashes = scaryGuyController.gameObject.GetComponentsInChildren<EyeFlash>();
        foreach(EyeFlash ef in eyeflashes){
            ef.ForceFlash(15);
        }
        CameraShake();
    }

	
	// Update is called once per frame
	void Update () {
	}

}
