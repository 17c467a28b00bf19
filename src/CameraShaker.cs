/*
 * Jitters this object's local position with random offsets inside a sphere of radius shakeAmount,
 * around the position it had at Start. A shake runs in three phases in order: a ramp up over
 * shakeStartDuration, full strength for shakeDuration, and a ramp down over shakeEndDuration. Each
 * frame advances only the current phase's timer. Setting shake, directly or through ShakeToggle,
 * starts a shake; clearing it mid-run restores the position. The static instance holds the last
 * component to run Awake.
 */
using UnityEngine;

public class CameraShaker : MonoBehaviour {

	public static CameraShaker instance;
	public float shakeAmount = 1f;
	public float shakeStartDuration = 1f;
	public float shakeDuration = 2f;
	public float shakeEndDuration = 1f;
	private Vector3 originalPos;
	//Toggle to trigger the shake
	public bool shake;

	private float currentShakeStartDuration;
	private float currentShakeDuration;
	private float currentShakeEndDuration;



	//Keep track of the last shake state to trigger logic
	private bool lastShakeState;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Captured once, so every shake returns to this position even if the object is moved
		// later.
		originalPos = this.transform.localPosition;
	}

	public void ShakeToggle()
	{
		shake = !shake;
	}

	void LateUpdate()
	{
		if (shake)
		{
			if (currentShakeStartDuration < shakeStartDuration)
			{
				// The amplitude grows linearly, e.g. 0.5 s into a 1 s ramp gives 0.5 ×
				// shakeAmount.
				float alpha = currentShakeStartDuration/shakeStartDuration;
				transform.localPosition = originalPos + Random.insideUnitSphere * (shakeAmount * alpha);
				currentShakeStartDuration += Time.deltaTime;
			}
			else if (currentShakeDuration < shakeDuration)
			{
				transform.localPosition = originalPos + Random.insideUnitSphere * (shakeAmount);
				currentShakeDuration += Time.deltaTime;
			}  	
			else if (currentShakeEndDuration < shakeEndDuration)
			{
				// The amplitude shrinks linearly, e.g. 0.25 s into a 1 s ramp down leaves 0.75 ×
				// shakeAmount.
				float alpha = 1-(currentShakeEndDuration/shakeEndDuration);
				transform.localPosition = originalPos + Random.insideUnitSphere * (shakeAmount * alpha);
				currentShakeEndDuration += Time.deltaTime;
			} 
			else
			{
				// After this, the block below also sees shake turn off against lastShakeState and
				// repeats the same restore, with the same result.
				shake = false;
				transform.localPosition = originalPos;
				currentShakeStartDuration = currentShakeDuration = currentShakeEndDuration = 0;
			}
		}

		//If the shake is toggled off while it is running:
		//restore the original position and reset all timers.
		if (!shake && lastShakeState)
		{
			shake = false;
			transform.localPosition = originalPos;
			currentShakeStartDuration = currentShakeDuration = currentShakeEndDuration = 0;
		}
		lastShakeState = shake;
	}
}
