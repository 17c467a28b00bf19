/*
 * Fades the camera background once from colors[0] to colors[1] over completeDuration seconds, then
 * removes the component. The camera is found among the children or falls back to Camera.main.
 * Flash is called from Start or from the demo-start event, and LateUpdate does the fade.
 */
using UnityEngine;

public class CameraColorChanger : MonoBehaviour
{
	private Camera camera_;
	public Color[] colors;
	public float completeDuration;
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
		if (!onDemoStart)
		{
			Flash (colors, completeDuration);
		}
	}


	void DemoStart()
	{
		Flash (colors, completeDuration);
	}
		

	public void Flash (Color[] colors, float completeDuration)
	{
		startEffect = true;
		this.colors = colors;
		// The fade starts from the camera's current colour; arrays are reference types, so the
		// caller's array is written as well.
		if (startFromOriginalColor)
			this.colors[0] = camera_.backgroundColor;
		this.completeDuration = completeDuration;
	}
	
	void LateUpdate ()
	{
		if (startEffect) 
		{
			// For example, 0.5 s into a 2 s fade gives 0.25. Color.Lerp clamps t, so overshooting
			// holds colors[1].
			float progress = currentDuration / completeDuration;

			Color col = Color.Lerp (colors[0],colors[1],progress);

			camera_.backgroundColor = col;

			if (currentDuration > completeDuration) 
			{
				// Destroy takes effect at the end of the frame, so the lines below still run.
				Destroy (this);
				startEffect = false;
			}
			currentDuration += Time.deltaTime;
		}
	}

	void OnDestroy() {
		if(onDemoStart)
			DemoEvents.onDemoStart -= DemoStart;
	}
}
