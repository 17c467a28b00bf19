/*
 * Jitters the object's local scale around its starting scale in three timed phases: a ramp-up over
 * shakeStartDuration, full strength for shakeDuration, and a ramp-down over shakeEndDuration.
 * After the last phase it restores the scale and resets the phase timers. The shake runs while
 * shake is true, which ShakeToggle or startShake can set, and switching shake off partway snaps
 * the scale back on the next LateUpdate.
 */
using UnityEngine;

public class ShakeObject : MonoBehaviour {
     public float     shakeAmount    = 1f;
     public float     shakeStartDuration = 1f;
     public float     shakeDuration  = 2f;
     public float     shakeEndDuration = 1f;

     
     /// <summary>
     /// The starting local scale, since the shake jitters scale rather than position.
     /// </summary>
     Vector3          originalScale;
     public bool shake;
     float currentShakeStartDuration;
     float           currentShakeDuration;
     float           currentShakeEndDuration;
     /// <summary>
     /// Holds the value of shake at the end of the previous LateUpdate, so that shake being
     /// switched off from outside can be noticed.
     /// </summary>
     bool lastShakeState;

    public bool startShake;
    bool startShakeCalledOnce;
     void Awake()
     {

     }

     
     void Start()
     {
         originalScale     = transform.localScale;
     }

     public void ShakeToggle(){
        shake=!shake;
     }
     
     void LateUpdate()
     {

         // startShake triggers only one shake in this component's lifetime. It also calls
         // FadeMaterials on a FadeAlphaOnMaterials found on this object or a parent, if there is
         // one.
         if (startShake && !startShakeCalledOnce){
            shake=true;
            startShakeCalledOnce=true;
            FadeAlphaOnMaterials fam = gameObject.GetComponentInParent<FadeAlphaOnMaterials>();
            if (fam!=null) fam.FadeMaterials();
        }

         if (shake){
            if (currentShakeStartDuration < shakeStartDuration)
            {
                // Shocking start
                float t = currentShakeStartDuration / shakeStartDuration;
                // t grows from 0 toward 1. With shakeAmount 1 and shakeStartDuration 1, half a
                // second in the offset lies within a radius of 0.5.
                transform.localScale = originalScale + Random.insideUnitSphere * (shakeAmount * t);
                currentShakeStartDuration += Time.deltaTime;
            }
             else if (currentShakeDuration< shakeDuration){
                 // Shake between start and end
                 transform.localScale = originalScale + Random.insideUnitSphere * (shakeAmount);
                 currentShakeDuration += Time.deltaTime;
             }

             else if (currentShakeEndDuration < shakeEndDuration)
             {
                // Shocking end
                float t = 1.0f - currentShakeEndDuration / shakeEndDuration;
                transform.localScale = originalScale + Random.insideUnitSphere * (shakeAmount * t);
                currentShakeEndDuration += Time.deltaTime;
            }

             else {
                 shake=false;
                 transform.localScale = originalScale;
                 currentShakeStartDuration=currentShakeDuration=currentShakeEndDuration=0;
             }
         }

         if (!shake && lastShakeState){
                 shake=false;
                 transform.localScale = originalScale;
                 currentShakeStartDuration=currentShakeDuration=currentShakeEndDuration=0;
         }

         lastShakeState=shake;

     }
}
