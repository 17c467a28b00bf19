/*
 * Flashes the colour of one shared material copy on all child renderers back and forth between
 * colors[0] and colors[1], with each leg lasting intencity seconds. Init and Flash set this up,
 * from Start, from the demo-start event, or at a scene-offset audio time. LateUpdate animates the
 * colour. The effect ends after completeDuration, or at endTimeStamp when endAtTimeStamp is set,
 * optionally putting effectMaterial back on the renderers.
 */
using UnityEngine;

public class ColorFlasher : MonoBehaviour
{
	public Material effectMaterial;
	private Material _material_INSTANCED;
	private Renderer[] renderers;
	public Color[] colors;
	public float intencity = 0.05f;
	public float completeDuration = -1;
	private float intencityDuration;
	private float currentDuration;
	private int colorMod;
	private int colorIndex = 0;
	public bool onDemoStart;
	private bool startEffect;
	public bool startAtTimeStamp = false;
	public bool endAtTimeStamp = false;
	public float startTimeStamp = 50;
	public float endTimeStamp = 60;
	private AudioSource asrc;
	public bool useEmissiveColor;
	public bool resetMaterialWhenDone = true;
	public bool solveFlickering = false;
	private bool firstIteration = true;
	public void Flash (Renderer[] renderers, Color[] colors, float completeDuration, float intencity, Material effectMaterial)
	{
		this.renderers = renderers;
		this.colors = colors;
		this.completeDuration = completeDuration;
		this.intencity = intencity;
		this.effectMaterial = effectMaterial;
		// A single copy is shared by every renderer, so each colour change affects them all;
		// GetInstancedMaterial returns it.
		_material_INSTANCED = GameObject.Instantiate(effectMaterial); 
		// solveFlickering turns off GPU instancing on the copy.
		if (solveFlickering)
			_material_INSTANCED.enableInstancing = false;
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].material = _material_INSTANCED;
		}
		startEffect = true;
	}

	public Material GetInstancedMaterial()
	{
		return _material_INSTANCED;
	}

	void Awake ()
	{
		if(onDemoStart)
			DemoEvents.onDemoStart += DemoStart;
	}

	void Start ()
	{
		asrc = DemoController.Instance().MAIN_AUDIOSOURCE;

		SceneStartTime sst = transform.root.gameObject.GetComponent<SceneStartTime>();
		if (sst != null)
		{
			startTimeStamp += sst.sceneStartTime;
			endTimeStamp += sst.sceneStartTime;
		}

		// Init runs here only without either trigger; otherwise DemoStart or the timestamp check
		// in LateUpdate calls it.
		if(!onDemoStart && !startAtTimeStamp)
			Init();
	}

	private void Init()
	{
		if (effectMaterial == null)
			effectMaterial = gameObject.GetComponentInChildren<Renderer> ().material;
		Flash (gameObject.GetComponentsInChildren<Renderer> (), this.colors, completeDuration, intencity,effectMaterial);
	}

	void DemoStart()
	{
		Init();
	}
		
	
	void LateUpdate ()
	{
		if (startAtTimeStamp && asrc.time >= startTimeStamp)
		{
			// Clearing the flag makes this start fire only once.
			startAtTimeStamp = false;
			Init();
		}
		if (startEffect) 
		{
			// The default completeDuration of -1 never ends by duration, only through
			// endAtTimeStamp if that is set.
			if (completeDuration > 0 && currentDuration > completeDuration) 
			{
				if (resetMaterialWhenDone)
				{
					for (int i = 0; i < renderers.Length; i++)
					{
						renderers[i].material = effectMaterial;
					}
				}
				Destroy (this);
				return;
			}

			if (intencityDuration > intencity) 
			{
				firstIteration = false;
				intencityDuration = 0;
				colorMod++;
				if (colorIndex != renderers.Length)
					colorIndex++;
				else
					colorIndex = 0;
			}

			float progress = intencityDuration / intencity;

			Color im;
			// During the first leg, the start colour is the copy's own colour, which this frame
			// also writes. Each frame therefore closes a growing fraction of the remaining gap to
			// the target, colors[0] on that leg.
			if (colorMod % 2 == 1)
				im = Color.Lerp (firstIteration ? _material_INSTANCED.color:colors [0], colors [1], progress);
			else
				im = Color.Lerp (firstIteration ? _material_INSTANCED.color:colors [1], colors [0], progress);

			// In emissive mode both the _EmissionColor property and the main colour are set.
			if (useEmissiveColor)
			{
				_material_INSTANCED.SetColor("_EmissionColor",im);
				_material_INSTANCED.color = im;
			}
			else {
				_material_INSTANCED.color = im;
			}

			intencityDuration += Time.deltaTime;
			currentDuration += Time.deltaTime;
		}

		// This ends the component at endTimeStamp whether or not the effect ever started.
		if (endAtTimeStamp && asrc.time >=  endTimeStamp)
		{
			Destroy (this);
			startEffect = false;
		}
	}
		

	void OnDestroy() {
		if(onDemoStart)
			DemoEvents.onDemoStart -= DemoStart;
	}
}
