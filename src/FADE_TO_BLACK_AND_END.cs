/*
 * Once StartEffect is called, fades a shared copy of the effect material from transparent to
 * opaque black over duration, then quits the application once the elapsed time passes duration.
 */
using UnityEngine;

public class FADE_TO_BLACK_AND_END : MonoBehaviour
{
    
    public Material effectMaterial;
    public float duration = 1.337f;

	Material _material_INSTANCED;
	bool startEffect;
	float currentDuration;
	bool isQuiting;

	void
	Start()
	{
		// The renderer's material is taken only when none is assigned; the copy is made either way.
		if( effectMaterial == null )
		{
			effectMaterial = gameObject.GetComponentInChildren<Renderer>().material;
		}
		_material_INSTANCED = Instantiate( effectMaterial );

		foreach( Renderer meshRenderer in gameObject.GetComponentsInChildren<Renderer>() )
		{
			meshRenderer.material = _material_INSTANCED;
			meshRenderer.enabled = true;
		}
	}

	public void
	StartEffect()
	{
		startEffect = true;
	}

	void
	Update()
	{
		// isQuiting keeps the log and Application.Quit to one call, while Update keeps running.
		if( currentDuration > duration && !isQuiting )
		{
			Debug.Log( "Goodb ye my final message, save the world!" );
			Application.Quit();
			isQuiting = true;
		}
		
		if( startEffect )
		{
		// Color.Lerp clamps, so past duration the colour stays opaque black; at 0.6685 s of 1.337
		// s alpha is 0.5.
		float lerp = currentDuration / duration;
		
		Color setColor = Color.Lerp( new Color( 0f, 0f, 0f, 0f ), new Color( 0f, 0f, 0f, 1f ), lerp );
		
		_material_INSTANCED.color = setColor;
		
		currentDuration += Time.deltaTime;
		}
	}
}
