/*
 * Alternates the camera background back and forth between colors[0] and colors[1], with each leg
 * lasting intencity seconds. It ends after completeDuration seconds on a fixed colour and then
 * removes itself. It starts the same way as the other camera effects: from Start, or from the
 * demo-start event when onDemoStart is set.
 */
using UnityEngine;

public class CameraColorFlasher : MonoBehaviour
{
	private Camera camera_;
	public Color[] colors;
	public float intencity = 0.05f;
	public float completeDuration;
	private float intencityDuration;
	private float currentDuration;
	private int colorMod;
	public bool onDemoStart;
	private bool startEffect;
	public bool startFromOriginalColor;


	void Awake ()
	{
		camera_ = gameObject.GetComponentInChildren<Camera> ();
		if (camera_ == null)
			camera_ = Camera.main;
		if(onDemoStart)
			DemoEvents.onDemoStart += DemoStart;
	}

	void Start ()
	{
		if(!onDemoStart)
			Flash (colors, completeDuration,intencity);
	}


	void DemoStart()
	{
		Flash (colors, completeDuration,intencity);
	}
		

	public void Flash (Color[] colors, float completeDuration, float intencity)
	{
		startEffect = true;
		this.colors = colors;
		// When starting from the original colour, the method returns before storing the passed
		// duration and intensity, so the values already on the component stay in effect.
		if (startFromOriginalColor) {
			this.colors [0] = camera_.backgroundColor;
			return;
		}
		this.completeDuration = completeDuration;
		this.intencity = intencity;

	}
	
	void LateUpdate ()
	{
		if (startEffect) 
		{
			// A completeDuration of zero or less never ends. At the end, the background is left on
			// colors[1] when started from the original colour, otherwise on colors[0].
			if (completeDuration > 0 && currentDuration > completeDuration) 
			{
				if (startFromOriginalColor) {
					camera_.backgroundColor = colors [1];
				} else {
					camera_.backgroundColor = colors [0];
				}
				Destroy (this);
				return;
			}
			// Each time a leg of intencity seconds elapses, colorMod advances and the direction
			// flips.
			if (intencityDuration > intencity) 
			{
				intencityDuration = 0;
				colorMod++;
			}

			float progress = intencityDuration / intencity;

			Color im;
			// colorMod starts at 0, so the first leg goes from colors[1] to colors[0] and the next
			// leg back again. With intencity 0.05, each leg takes 0.05 s.
			if (colorMod % 2 == 1)
				im = Color.Lerp (colors [0], colors [1], progress);
			else
				im = Color.Lerp (colors [1], colors [0], progress);
			camera_.backgroundColor = im;

			intencityDuration += Time.deltaTime;
			currentDuration += Time.deltaTime;
		}
	}

	void OnDestroy() {
		if(onDemoStart)
			DemoEvents.onDemoStart -= DemoStart;
	}
}
