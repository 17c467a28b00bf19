/*
 * Pulses the object's local scale between the first two entries of scales, each half-pulse lasting
 * intencity seconds with cubic easing. It starts in Start, on the demo start event, or when the
 * main camera's child audio source reaches a stamp. With a positive completeDuration it restores
 * scales[0] when that time is up and removes itself.
 */
using UnityEngine;

public class ScaleBackAndForth : MonoBehaviour {

	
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

	/// <summary>
	/// Leaves intencityDuration, currentDuration and scaleMode as they are, so a call made
	/// mid-pulse continues from the current phase.
	/// </summary>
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

			if (intencityDuration > intencity) {

				intencityDuration = 0f;
				scaleMode++;

				if (scaleIndex != scales.Length) {
					scaleIndex++;
				} else {
					scaleIndex = 0;
				}

			}
			float blendProcent = intencityDuration / intencity;
			// Cubing makes each half-pulse start slowly and finish fast, so halfway through the
			// half-pulse the blend is 0.125.
			blendProcent = blendProcent * blendProcent * blendProcent;
			// scaleMode starts at 0, so the first half-pulse runs from scales[1] to scales[0], and
			// each later half-pulse reverses direction.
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
