/*
 * Grows a stem from segment prefabs on a timer once the main audio source passes startTimeStamp,
 * with a head object easing after the newest segment's tip. Each tick extends the stem, or now and
 * then branches by adding another Flower to an earlier segment, or removes this Flower so its
 * growth stops. All flowers share a static list, a branch counter that caps branching and gates
 * removal, and HAS_CAMERA_PRIO, whose holder eases the camera's grandparent rig toward its head.
 */
using System.Collections.Generic;
using UnityEngine;

public class Flower : MonoBehaviour
{	
	/// <summary>
	/// Raised by each branch and lowered by each removal; starting flowers do not add to it.
	/// </summary>
	public static int FLOWER_COUNT;
	public static Flower HAS_CAMERA_PRIO;
	public static List<Flower> FLOWERS;

	public GameObject stem;
	public GameObject head;
	public float spawnTimer = 0.5f;
	float currentTimer;
	float followSpeed = 1f;
	public float startTimeStamp = 40f;	

	public Vector3 currentPartPosition = Vector3.zero;

	List<GameObject> parts;

	Transform thehead;

	AudioSource asrc;

	public Camera targetCamera;
	
	public bool isTheFirstHeadOfAllHeads;

	public int straightStartPieces = 10;
	private bool enableOnFirstUpdate = false;

	void Awake()
	{
		if( FLOWERS == null )
			FLOWERS = new List<Flower>();

		asrc = DemoController.Instance().MAIN_AUDIOSOURCE;
	}

	void Start()
	{
		asrc = DemoController.Instance().MAIN_AUDIOSOURCE;

		// Only the first flower offsets its start by the scene start time and defers its head
		// until that time is reached; every other flower starts at once with startTimeStamp 0.
		if( isTheFirstHeadOfAllHeads )
		{
			SceneStartTime sst = transform.root.gameObject.GetComponent<SceneStartTime>();
			if( sst != null )
			{
				startTimeStamp += sst.sceneStartTime;
			}
			targetCamera.orthographic = false;
		}
		else
		{
			startTimeStamp = 0f;
		}
		
		parts = new List<GameObject>();
		// Starting at spawnTimer makes the first active frame spawn at once.
		currentTimer = spawnTimer;

		if( HAS_CAMERA_PRIO == null )
			HAS_CAMERA_PRIO = this;

		FLOWERS.Add( this );

		currentPartPosition = transform.position;

		if( !isTheFirstHeadOfAllHeads )
		{
			CreateTheHeadPart();
		}
		else
		{
			enableOnFirstUpdate = true;
		}
	}

	void
	CreateTheHeadPart()
	{
		GameObject head_part = Instantiate( head );

		thehead = head_part.transform;

		thehead.position = transform.position;

		thehead.parent = transform.root;
	}

	void
	Spawn()
	{
		if( parts.Count == 0 )
		{
			GameObject newPart = Instantiate( stem );
			if( transform.childCount != 0 )
			{
				newPart.transform.parent = transform.GetChild( 0 );
			}
			else
			{
				newPart.transform.parent = transform;
			}
			newPart.transform.localScale = Vector3.one;

			newPart.transform.position = transform.position;
			newPart.transform.rotation = transform.rotation;

			currentPartPosition = newPart.transform.position;

			parts.Add( newPart );

		}
		else
		{
			// Each roll from 0 to 49 gives a 1-in-50 chance to branch and a 1-in-50 chance to
			// stop, both only after the straight start pieces are used up.
			int random = Random.Range( 0, 50 );

			if( random == 0 && FLOWER_COUNT < 5 && straightStartPieces <= 0 )
			{
				// The branch is a new Flower on the second-to-last segment; its
				// straightStartPieces takes the field default of 10, and the four 50-degree tilts
				// about x or z are equally likely.
				Flower newHead = parts[parts.Count - 2].AddComponent<Flower>();
				newHead.spawnTimer = spawnTimer;
				
				newHead.targetCamera = targetCamera;

				newHead.stem = stem;
				newHead.head = head;
				
				FLOWER_COUNT++;
				
				int tiltDirection = Random.Range( 0, 4 );

				Vector3 eulerAxis = Vector3.zero;

				if( tiltDirection == 0 )
				{
					eulerAxis.x = 50f;
				}
				else if( tiltDirection == 1 )
				{
					eulerAxis.x = -50f;
				}
				else if( tiltDirection == 2 )
				{
					eulerAxis.z = 50f;
				}
				else
				{
					eulerAxis.z = -50f;
				}

				newHead.transform.Rotate( eulerAxis );
			}
			else if( random == 1 && FLOWER_COUNT > 2 && straightStartPieces <= 0 )
			{
				// Destroy is deferred to the end of the frame, so the rest of this block still
				// runs; segments already built stay in the scene.
				Destroy( this );
				FLOWERS.Remove( this );
				FLOWER_COUNT--;
				
				if( HAS_CAMERA_PRIO == this )
				{
					Flower newCameraPriority = null;
					float minDist = 7777f;
					// Removed from FLOWERS first, so the handover picks the nearest other tip
					// within 7777 units, or null if there is none.
					for( int f = 0; f < FLOWERS.Count; f++ )
					{
						float newDist = Vector3.Distance( currentPartPosition, FLOWERS[f].currentPartPosition );
						
						if( newDist < minDist )
						{
							minDist = newDist;
							newCameraPriority = FLOWERS[f];
						}
					}
					
					HAS_CAMERA_PRIO = newCameraPriority;
				}
			}
			else
			{
				GameObject newPart = Instantiate( stem );
				newPart.transform.parent = transform;


				// Child 0 of each segment marks its end, where the next segment attaches.
				Vector3 lastPartEnd = parts[parts.Count - 1].transform.GetChild( 0 ).position;
				newPart.transform.position = lastPartEnd;

				Vector3 newPartRotation = parts[parts.Count - 1].transform.rotation.eulerAngles;
				if( straightStartPieces <= 0 )
				{
					newPartRotation.y += Random.Range( -10f, 10f );
					newPartRotation.z += Random.Range( -20f, 20f );
				}
				else
				{
					straightStartPieces--;
				}

				newPart.transform.rotation = Quaternion.Euler( newPartRotation );

				// Parented under the last end with unit local scale so it inherits the chain's
				// scale, then scaled and moved back under this transform; the resulting localScale
				// is the cumulative scale relative to the flower.
				newPart.transform.parent = parts[parts.Count - 1].transform.GetChild( 0 );
				newPart.transform.localScale = Vector3.one;

				parts.Add( newPart );

				bool tooLarge = false;
				if( straightStartPieces <= 0 )
				{
					float randomScale = Random.Range( 0.81f, 1.2f );
					newPart.transform.localScale = newPart.transform.localScale * randomScale;
				}
				else
				{
					float randomScale = Random.Range( 0.81f, 1.2f );
					newPart.transform.localScale = newPart.transform.localScale * randomScale;
				}

				newPart.transform.parent = transform;

				bool tooSmall = newPart.transform.localScale.x <= 0.5f;
				tooLarge = newPart.transform.localScale.x >= 3f;

				// A cumulative scale at or below 0.5, or at or above 3, is replaced by the
				// previous segment's: after 0.81 three times (about 0.53), a fourth 0.81 gives
				// 0.43 and falls back to 0.53.
				if( tooSmall && newPart.transform.localScale.x <= 1f )
				{
					newPart.transform.localScale = parts[parts.Count-2].transform.localScale;
				}
				
				if( tooLarge && newPart.transform.localScale.x >= 1f )
				{
					newPart.transform.localScale = parts[parts.Count-2].transform.localScale;
				}


				if( HAS_CAMERA_PRIO != this )
				{
					// Takes camera priority if a removal left no holder.
					if( HAS_CAMERA_PRIO == null )
					{
						HAS_CAMERA_PRIO = this;
					}
				}


				currentPartPosition = newPart.transform.position;
			}
			


		}
	}

	void Update()
	{
		if( asrc.time < startTimeStamp )
			return;

		if( enableOnFirstUpdate )
		{
			enableOnFirstUpdate = false;
			CreateTheHeadPart();
		}

		if( currentTimer >= spawnTimer )
		{
			Spawn();
			currentTimer = 0f;
		}

		currentTimer += Time.deltaTime;

		if( parts.Count > 0 )
		{
			// Finds the tip pose by briefly parenting the head to the last segment with identity
			// local values and reading it under the root. It then restores the old pose and eases
			// toward the target, with position fastest and scale slowest.
			Vector3 thisPosition = thehead.position;
			Vector3 thisScale = thehead.localScale;
			Quaternion thisRotation = thehead.rotation;

			thehead.parent = parts[parts.Count - 1].transform;
			thehead.localPosition = Vector3.zero;
			thehead.localRotation = Quaternion.identity;
			thehead.localScale = Vector3.one;

			thehead.parent = transform.root;
			
			Vector3 newPosition = thehead.position;
			Vector3 newScale = thehead.localScale;
			Quaternion newRotation = thehead.rotation;

			thehead.position = thisPosition;
			thehead.localScale = thisScale;
			thehead.rotation = thisRotation;
			
			thehead.position = Vector3.Lerp( thisPosition, newPosition, Time.smoothDeltaTime * 7f );
			
			thehead.localScale = Vector3.Lerp( thisScale, newScale, Time.smoothDeltaTime * 1f );
			
			thehead.rotation = Quaternion.Slerp( thisRotation, newRotation, Time.smoothDeltaTime * 5f );
		}
		
		if( HAS_CAMERA_PRIO == this )
		{	
			// The camera's grandparent is the transform moved, so the camera keeps its own local
			// offset under it.
			Vector3 rigPosition = targetCamera.transform.parent.parent.position;
			Vector3 rigScale = targetCamera.transform.parent.parent.localScale;
			Quaternion rigRotation = targetCamera.transform.parent.parent.rotation;
			
			targetCamera.transform.parent.parent.position = Vector3.Lerp( rigPosition, thehead.position, Time.smoothDeltaTime * 2f );
			
			targetCamera.transform.parent.parent.rotation = Quaternion.Slerp( rigRotation, thehead.rotation, Time.smoothDeltaTime * 1f );
			targetCamera.transform.parent.parent.localScale = Vector3.Lerp( rigScale, thehead.localScale, Time.smoothDeltaTime * 1f );
			
			if( followSpeed < 10f )
				followSpeed += Time.deltaTime * 0.1f;
		}
	}
}
