using UnityEngine;

public class CameraFlash  : MonoBehaviour 
{
	/// <summary>
	/// This is the last CameraFlash to run Awake, and a later one replaces it.
	/// </summary>
	public static CameraFlash instance;

	//Toggle to trigger the flash
	public bool flash;

	//The main camera
	private Camera targetCamera;

	//Timers
	private float currentStartDuration;
	private float currentFlashDuration;
	private float currentEndDuration;

	//Our start/end colors of the flash
	public Color startColor = Color.black;
	public Color endColor = Color.white;

	//The timing of the flash
	//All the durations are in seconds
	public float startDuration = 0.01f;
	/// <summary>
	/// With the defaults a flash lasts 0.01 + 0.25 + 0.75 = 1.01 s.
	/// </summary>
	public float flashDuration = 0.25f;
	public float endDuration = 0.75f;
	public bool affectLightSources = true;
	public bool startFromCurrentColor = false;
	private bool copiedCurrentColor = false;

	//Keep track of the last flash state to trigger logic
	private bool lastFlashState;
	public Light[] lightSources;
	public Light[] lightSourcesSilhouette;
	private float[] lightSourceStrenght;
	private float[] lightSourceSilhouetteStrenght;
	public bool onlyAffectSilhouetteLightSources;
	void Awake()
	{
		instance = this;
		targetCamera = Camera.main;
	}

	void Start()
	{

		// The intensities captured at Start are the full-strength baselines that every flash
		// scales back to.
		lightSourceStrenght = new float[lightSources.Length];
		for (int i = 0; i < lightSources.Length; i++)
		{
			lightSourceStrenght[i] = lightSources[i].intensity;
		}

		lightSourceSilhouetteStrenght = new float[lightSourcesSilhouette.Length];
		for (int i = 0; i < lightSourcesSilhouette.Length; i++)
		{
			lightSourceSilhouetteStrenght[i] = lightSourcesSilhouette[i].intensity;
		}
	}
	/// <summary>
	/// At t = 0 lights sit at 0.1 and at t = 1 at their baseline. For example, baseline 2 at t =
	/// 0.5 gives 1.05.
	/// </summary>
	void UpdateLightSourceStrenghts(float t)
	{
		Light[] ls = null;
		float[] lss = null;
		if (onlyAffectSilhouetteLightSources)
		{
			ls = lightSourcesSilhouette;
			lss = lightSourceSilhouetteStrenght;
		}
		else
		{
			ls = lightSources;
			lss = lightSourceStrenght;
		}

		for (int i = 0; i < ls.Length; i++)
		{
			if (affectLightSources)
				ls[i].intensity  = Mathf.Lerp(0.1f,lss[i],t);
			else
				ls[i].intensity = lss[i];
		}
	}
	public void SetSilhouetteLightning()
	{
		// Only the main lights are zeroed here, and their baselines remain, so a later flash that
		// affects them restores them.
		for (int i = 0; i < lightSources.Length; i++)
		{
			lightSources[i].intensity = 0;
		}
	}
	public void FlashToggle()
	{
		flash = !flash;
	}
	public void ForceFlash(float fDuration)
	{
		flash = true;
		targetCamera.backgroundColor = startColor;
		// The timers are zeroed, so a flash already running restarts from the rise phase.
		currentStartDuration = currentFlashDuration = currentEndDuration = 0;
		this.flashDuration = fDuration;
	}

	void LateUpdate()
	{
		if (flash)
		{
			if (startFromCurrentColor)
			{
				// The colour is copied once per flash. The reset clears the flag so the next flash
				// captures again.
				if (!copiedCurrentColor)
				{
					copiedCurrentColor = true;
					startColor = targetCamera.backgroundColor;
				}
			}
			//Lerp up from the start color to the flash color
			if (currentStartDuration < startDuration)
			{
				float alpha = currentStartDuration / startDuration;
				// Squaring eases the rise in: halfway through the phase only a quarter of the
				// colour change is applied.
				alpha = alpha*alpha;
				targetCamera.backgroundColor  = Color.Lerp(startColor, endColor, alpha);
				UpdateLightSourceStrenghts(alpha);
				currentStartDuration += Time.deltaTime;
			}
			//Hold the flash color
			else if (currentFlashDuration < flashDuration)
			{
				float alpha = currentFlashDuration / flashDuration;
				// The hold phase shows endColor throughout.
				targetCamera.backgroundColor = Color.Lerp(endColor, endColor, alpha);
				UpdateLightSourceStrenghts(1);
				currentFlashDuration += Time.deltaTime;
			}
			//Lerp down from the flash color back to the start color
			else if (currentEndDuration < endDuration)
			{
				float alpha = currentEndDuration / endDuration;
				alpha = alpha * alpha;
				targetCamera.backgroundColor = Color.Lerp(endColor, startColor, alpha);
				// Lights dim back toward 0.1 as the colour returns to startColor.
				UpdateLightSourceStrenghts(1-alpha);
				currentEndDuration += Time.deltaTime;
			}
			//Reset the state and the timers for the next flash
			else
			{
 				flash = copiedCurrentColor = false;
				targetCamera.backgroundColor = startColor;
				currentStartDuration = currentFlashDuration = currentEndDuration = 0;
			}
		}
		//If the flash is toggled off while it is running:
		//restore the start color and reset all timers.
		if (!flash && lastFlashState)
		{
			flash = copiedCurrentColor = false;
			targetCamera.backgroundColor = startColor;
			currentStartDuration = currentFlashDuration = currentEndDuration = 0;
		}
		// The previous state lets the block above catch a change from true to false made
		// elsewhere, such as FlashToggle.
		lastFlashState = flash;
	}
}
