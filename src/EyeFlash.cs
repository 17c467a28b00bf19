/*
 * Animates this renderer's material colour through a flash whenever flash is set. It eases
 * quadratically from startColor to endColor over startDuration, holds endColor for flashDuration,
 * eases back over endDuration, then resets and clears flash. The public methods only set flash or
 * the colour, and Update does all the timing.
 */
using UnityEngine;

public class EyeFlash : MonoBehaviour {

	Color startColor = new Color( 0.235294117f, 0.235294117f, 0.235294117f, 1 );
	Color endColor = new Color( 0.5f, 0.5f, 0.5f, 1 );

	public float startDuration = 0.1337f;
	public float flashDuration = 1f;
	public float endDuration = 2f;
	Material _materialInstance;
	public bool flash;
	float currentStartDuration, currentFlashDuration, currentEndDuration;
	bool copiedCurrentColor;
	bool lastFlashState;
	public bool startFromCurrentColor ;

	// Use this for initialization
	void Start()
	{
		// Works on a copy of the material assigned back to the renderer, so colour changes stay on
		// this object.
		_materialInstance = Instantiate( gameObject.GetComponent<Renderer>().material );
		gameObject.GetComponent<Renderer>().material = _materialInstance;
	}

	public void 
	FlashToggle()
	{
		flash = !flash;
	}

	public void
	ForceFlash( float fDuration )
	{
		flash = true;
		_materialInstance.color = startColor;
		currentStartDuration = currentFlashDuration = currentEndDuration = 0f;
		// The new length stays in flashDuration for later flashes too.
		flashDuration = fDuration;
	}

	public void
	ForceDark()
	{
		_materialInstance.color = Color.black;
	}

	public void
	ForceLight()
	{
		_materialInstance.color = endColor;
	}

	// Update is called once per frame
	void Update()
	{
		if( flash )
		{
			if( startFromCurrentColor && !copiedCurrentColor )
			{
				copiedCurrentColor = true;
				// Overwrites startColor, so the captured colour is also the one restored at the
				// end and kept for later flashes.
				startColor = _materialInstance.color;
			}
			
			if( currentStartDuration < startDuration )
			{
				float lerp = currentStartDuration / startDuration;
				
				// Squaring eases in: halfway through startDuration, at about 0.067 s of 0.1337 s,
				// the colour is only 25% of the way to endColor.
				lerp = lerp * lerp;
				
				_materialInstance.color = Color.Lerp( startColor, endColor, lerp );
				
				currentStartDuration += Time.deltaTime;
			}
			
			else if( currentFlashDuration < flashDuration )
			{
				float lerp = currentFlashDuration / flashDuration;
				
				_materialInstance.color = Color.Lerp( endColor, endColor, lerp );
				
				currentFlashDuration += Time.deltaTime;
			}
			
			else if( currentEndDuration < endDuration )
			{
				float lerp = currentEndDuration / endDuration;
				
				lerp = lerp * lerp;
				
				_materialInstance.color = Color.Lerp( endColor, startColor, lerp );
				
				currentEndDuration += Time.deltaTime;
			}
			else
			{
				flash = copiedCurrentColor = false;
				_materialInstance.color = startColor;
				currentStartDuration = currentFlashDuration = currentEndDuration = 0f;
			}
		}
		// Catches flash being cleared mid-sequence, for example by FlashToggle, and restores
		// startColor with zeroed phase timers.
		if( !flash && lastFlashState )
		{
			flash = copiedCurrentColor = false;
			_materialInstance.color = startColor;
			currentStartDuration = currentFlashDuration = currentEndDuration = 0f;
		}
		
		lastFlashState = flash;
	}
}
