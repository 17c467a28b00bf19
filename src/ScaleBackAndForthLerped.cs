/*
 * Pulses local scale between scales[0] and scales[1] with linear blending, each half-pulse lasting
 * intencity seconds. It starts in Start, on the demo start event, or when the main camera's child
 * audio source reaches a stamp. A positive completeDuration ends it by restoring scales[0] and
 * removing the component.
 */
using UnityEngine;

public class ScaleBackAndForthLerped : MonoBehaviour {

	
	public Vector3[] scales;
	int scaleIndex = 0;
	public float intencity = 0.05f;
    public float completeDuration = 0f;
	float intencityDuration = 0f;
	float currentDuration = 0f;
	int scaleMode = 0;

	public bool onDemoStart = false;
	bool startEffect = false;
	public bool startOnTimeStamp = false;
	public float timeStampToStartOn = 0f;
	AudioSource asrc;

	public void Flash(Vector3[] scales, float completeDuration, float intencity){
		this.scales = scales;
		this.completeDuration = completeDuration;
		this.intencity = intencity;

		startEffect = true;
	}

	void Awake(){
		if (onDemoStart) {
			DemoEvents.onDemoStart += DemoStart;
		}
	}

	// Use this for initialization
	void Start () {
		if (!onDemoStart) {
			if (!startOnTimeStamp)
				Flash (scales, completeDuration, intencity);
		}

		// asrc is looked up only for the stamp start path, where LateUpdate reads it.
		if (startOnTimeStamp) {
			asrc = Camera.main.gameObject.GetComponentInChildren<AudioSource> ();
		}

	}

	void DemoStart(){
		Flash (scales, completeDuration, intencity);
	}

	// Update is called once per frame
	void LateUpdate () {

		if (startOnTimeStamp) {
			if (asrc.time >= timeStampToStartOn) {
				startOnTimeStamp = false;
				DemoStart ();

			} 
		}

		if (startEffect) {
			if (completeDuration > 0 && currentDuration > completeDuration) {
				transform.localScale = scales[0];
				Destroy (this);
				return;
			}

			// When a half-pulse's time exceeds intencity, the timer restarts and scaleMode flips
			// the direction, so intencity 0.05 gives about ten direction changes per second.
			if (intencityDuration > intencity) {

				intencityDuration = 0f;
				scaleMode++;

				if (scaleIndex != scales.Length) {
					scaleIndex++;
				} else {
					scaleIndex = 0;
				}

			}
			// blendProcent can slightly exceed 1 on the frame before a flip, and Vector3.Lerp
			// clamps it.
			float blendProcent = intencityDuration / intencity;
			if (scaleMode % 2 == 1) {
				transform.localScale = Vector3.Lerp(scales[0], scales[1], blendProcent);
			} else {
				transform.localScale = Vector3.Lerp(scales[1], scales[0], blendProcent);
			}

			intencityDuration += Time.deltaTime;
			currentDuration += Time.deltaTime;
		}

	}

	void OnDestroy(){
		if (onDemoStart) {
			DemoEvents.onDemoStart -= DemoStart;
		}
	}
}
