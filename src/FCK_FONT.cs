/*
 * Builds, at Awake, one inactive group of character objects for each entry in texts, lays each
 * string out left to right and centres it on this transform. ShowCurrentText then shows the groups
 * one at a time in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class FCK_FONT : MonoBehaviour
{
	
	string text = "aabbccddeeffgghhiijjkkllmmnnooppqqrrssttuuvvwwxxyyzz";
	public Transform[] charPrefs;
	public string[] texts;

	List<Transform> textParents;
	Vector3 originalLocalScale;
	Transform originalParent;

	bool hasShownFirst;

	void Awake()
	{
		CalculateAllTexts();
	}

	// Use this for initialization
	void Start()
	{
	}

	public void
	ShowCurrentText()
	{
		// The first call activates group 0; each later call destroys the shown group and activates
		// the next, and calls after the last do nothing.
		if( textParents.Count == 0 )
			return;

		if( hasShownFirst )
		{
			Destroy( textParents[0].gameObject );
			textParents.RemoveAt( 0 );

			if( textParents.Count == 0 )
				return;

			textParents[0].gameObject.SetActive( true );
		}
		else
		{
			textParents[0].gameObject.SetActive( true );
			hasShownFirst = true;
		}
	}

	void
	CalculateAllTexts()
	{
		originalLocalScale = transform.localScale;
		originalParent = transform.parent;

		// Detached and at unit scale while building, so world-space Renderer.bounds sizes match
		// the local offsets used for spacing; parent and scale are restored at the end.
		transform.parent = null;
		transform.localScale = Vector3.one;

		textParents = new List<Transform>();
		for( int t = 0; t < texts.Length; t++ )
		{
			text = texts[t];

			GameObject textParentGO = new GameObject( "TextParent " + t.ToString() );

			textParentGO.transform.parent = transform;
			textParentGO.transform.localPosition = Vector3.zero;
			textParentGO.transform.localScale = Vector3.one;
			textParentGO.transform.localRotation = Quaternion.identity;

			float offset = 0f;
			float latestCharOffset = 0f;
			for( int c = 0; c < text.Length; c++ )
			{
				GameObject setInstance = null;

				for( int s = 0; s < charPrefs.Length; s++ )
				{
					// Matching ignores case; if several prefab names contain the character, the
					// last match is kept in setInstance.
					if( charPrefs[s].name.ToLower().Contains( char.ToLower( text[c] ) ) )
					{
						setInstance = Instantiate( charPrefs[s].gameObject );
					}
				}

				if( setInstance == null )
				{
					setInstance = new GameObject( text[c].ToString() );
				}

				setInstance.transform.parent = textParentGO.transform;
				setInstance.transform.localScale = Vector3.one;
				setInstance.transform.localRotation = Quaternion.Euler( 0f, 180f, 0f );

				if( setInstance.GetComponent<Renderer>() != null )
				{
					Bounds rendBounds = setInstance.GetComponent<Renderer>().bounds;

					if( c != 0 )
						offset += ( rendBounds.size.x * 0.5f ) + ( latestCharOffset * 0.5f ) + 0.1337f;

					latestCharOffset = rendBounds.size.x;
				}
				else
				{
					// A character with no renderer is spaced as a blank 0.5 wide.
					offset += 0.5f + ( latestCharOffset * 0.5f );
					latestCharOffset = 0.5f;
				}

				setInstance.transform.localPosition = new Vector3( offset, 0f, 0f );
			}

			// offset ends at the last character's centre, so shifting by half of it centres the
			// string.
			textParentGO.transform.localPosition = new Vector3( -( offset * 0.5f ), 0f, 0f );

			textParents.Add( textParentGO.transform );
			textParentGO.SetActive( false );
		}

		for( int s = 0; s < charPrefs.Length; s++ )
			charPrefs[s].GetComponent<Renderer>().enabled = false;

		transform.parent = originalParent;
		transform.localScale = originalLocalScale;
	}

	// Update is called once per frame
	void Update()
	{

	}
}
