/*
 * Builds rings of inactive prefab copies along a spiral tunnel from startPoint to endPoint, or
 * instead places a single ring of symbols. Start offsets the timestamps by the scene start time
 * and builds the objects. Update, driven by the main audio time, activates the objects in
 * allObjects order with gaps that shrink over time. It also slides the spawner from startPosition
 * to endPosition between the start and end timestamps.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CircleSpawner : MonoBehaviour 
{
	public GameObject prefab;
	public Vector3 startPoint;
	public Vector3 endPoint;
	public float amount = 10f;
	public float radius = 3f;
	public float radiusEnd = 3f;

	public float rims = 10f;

	public float frequenzy = 0.5f;
	public float endAtTimeStamp = 30f;


	public Vector3 direction = Vector3.up;

	public float travleSpeed = 2f;
	public float lifeTime = 25f;
	public Vector3 travleDirection = Vector3.forward;
	public float travleDuration = 30f;
	public List<GameObject> allObjects;
	private AudioSource asrc;
	public List<float> frqzs;
	public float startAtTimeStamp;
	public bool useAlternateCW = false;

	public bool createSymbolCircle = false;
	public GameObject[] symbols;
	public bool lookAtCenter;
	private float firstSequenceGap = 0.5f;
	private int secondSequenceStart = 20;

	public GameObject[] prefabs;
	private int prefabSpawnIndexLoops = 2;
	private int prefabSpawnIndex = 0;
	public GameObject finalCirclePrefab;
	public int maxObjectLimit = 100;

	public Vector3 startPosition;
	public Vector3 endPosition;

	private float firstSequenceTimer;

	void Awake()
	{
		asrc = DemoController.Instance().MAIN_AUDIOSOURCE;
	}

	void Start()
	{
		SceneStartTime sst = transform.root.gameObject.GetComponent<SceneStartTime>();
		if (sst != null)
		{
			startAtTimeStamp += sst.sceneStartTime;
			endAtTimeStamp += sst.sceneStartTime;
		}

		if (createSymbolCircle)
		{
			CreateSymbolsAroundPoint(symbols,startPoint,radius);
		}
		else
		{
			allObjects = new List<GameObject>();
			CreateObjectsInATunnel (rims, amount, startPoint, endPoint, radius,radiusEnd); 

			frqzs = new List<float>();
			float freqStart  = 0;
			for(int i = 0; i < allObjects.Count; i++)
			{
				// One time per object, spaced by frequenzy, e.g. with a start of 10 and frequenzy
				// 0.5: 10, 10.5, 11.
				frqzs.Add(startAtTimeStamp+freqStart);
				freqStart += frequenzy;
			}
			asrc = DemoController.Instance().MAIN_AUDIOSOURCE;
		}
	}

	private int firstSequenceIndex;

	void Update()
	{
		// firstSequenceTimer adds up the gaps, so at most one object is activated per frame once
		// audio time passes the start plus the accumulated gaps.
		if (asrc.time >= firstSequenceTimer+startAtTimeStamp)
		{
			firstSequenceTimer += firstSequenceGap;
			if (firstSequenceIndex < allObjects.Count)
			{
				allObjects[firstSequenceIndex].SetActive(true);
				firstSequenceIndex++;
				// This counter starts at 20, so from the 21st activation on each gap is multiplied
				// by 0.9 (0.5, 0.45, 0.405…), with a floor of 0.2 s.
				secondSequenceStart--;
				if (secondSequenceStart < 0)
				{
					firstSequenceGap *= 0.9f;
					if (firstSequenceGap < 0.2f)
						firstSequenceGap = 0.2f;
				}
			}
		}
		if(asrc.time >= startAtTimeStamp)
		{
			// For example, with a start of 10, an end of 30 and a time of 15, progress is 0.25.
			// Vector3.Lerp clamps, so the spawner stays at endPosition after the end.
			float progress = (asrc.time - startAtTimeStamp) / (endAtTimeStamp - startAtTimeStamp);
			this.transform.localPosition = Vector3.Lerp(startPosition,endPosition,progress);
		}
	}

	public void CreateSymbolsAroundPoint(GameObject[] symbols, Vector3 startP , float radius)
	{
		for(int i = 0; i < symbols.Length; i++)
		{
			// The angles are evenly spaced, e.g. 4 symbols at 0°, 90°, 180° and 270°. The first
			// symbol sits at +radius on the second axis because that axis uses cos.
			float ang = (i * 2*Mathf.PI) / symbols.Length; 
			float x = Mathf.Sin(ang) * radius;
			float y = Mathf.Cos(ang) * radius;
			Vector3 pos = Vector3.zero;
			// The ring lies in the plane perpendicular to direction. For any other direction, pos
			// stays at zero.
			if (direction == Vector3.up || direction == Vector3.down)
				pos = new Vector3(x, startP.y, y);
			else if (direction == Vector3.forward || direction == Vector3.back)
				pos = new Vector3(x, y ,startP.z);
			else if (direction == Vector3.left || direction == Vector3.right)
				pos = new Vector3(startP.x, y ,x);
			
			GameObject g = Instantiate(symbols[i], pos, Quaternion.identity); 
			if(lookAtCenter)
				g.transform.LookAt(this.transform,direction);
			// Setting Transform.parent keeps the world position given at Instantiate.
			g.transform.parent = this.transform;
		}
	}

	public void CreateObjectsAroundPoint(float num, Vector3 startP , float radius)
	{
		for(int i = 0; i < num ; i++)
		{
			float ang = (i * 2*Mathf.PI) / num; 
			float x = Mathf.Sin(ang) * radius;
			float y = Mathf.Cos(ang) * radius;
			// These copies are placed in the XY plane at startP.z and are neither parented nor
			// added to allObjects.
			Instantiate(prefab, new Vector3(x, y , startP.z), Quaternion.identity); 
		}
	}

	public void CreateObjectsAroundPointInASpiral(float num, Vector3 startP, Vector3 endP , float radius,bool cw)
	{
		for(int i = 0; i < num; i++)
		{
			// The check comes before the decrement, so a limit of 100 spawns 101 objects before
			// stopping; the tunnel loop checks the same counter.
			if (maxObjectLimit < 0)
				return;

			// Negating the angle winds the ring the other way round.
			float ang = cw ? (i * 2*Mathf.PI) / num : -1*(i * 2*Mathf.PI) / num; 
			float x = Mathf.Sin(ang) * radius;
			float y = Mathf.Cos(ang) * radius;

			// Each object's centre moves from startP towards endP across the ring, so one ring is
			// one turn of a spiral. The ring offset is added only to x and y.
			Vector3 vec = Vector3.Lerp(startP, endP, (i ) / num) ;
			vec.x += x;
			vec.y += y;
			maxObjectLimit--;

			GameObject g = Instantiate(prefabs[prefabSpawnIndex], vec, Quaternion.identity); 
			g.SetActive(false);
			allObjects.Add(g);
			g.transform.parent = this.transform;

			// Objects cycle through prefabs. After two full passes, one more original prefabs[0]
			// spawns, then prefabs[0] is replaced by finalCirclePrefab, so every later object uses
			// it.
			prefabSpawnIndex++;
			if (prefabSpawnIndexLoops > 0)
			{
				if (prefabSpawnIndex == prefabs.Length)
				{
					prefabSpawnIndex = 0;
					prefabSpawnIndexLoops--;
				}
			}
			else
			{
				prefabSpawnIndex = 0;
				prefabs[0] = finalCirclePrefab;
			}
		}
	}

	public void CreateObjectsInATunnel(float rims, float num, Vector3 startP, Vector3 endP , float radius, float radiusEnd)
	{
		bool cw = true;
		float rimCount = rims;
		for(int i = 0; i < rimCount ; i++)
		{
			if (maxObjectLimit < 0)
				return;

			// Ring i spans the fractions i/rimCount to (i+1)/rimCount of the path, and its radius
			// is interpolated the same way, e.g. with 10 rims, i = 3 spans 0.3 to 0.4.
			CreateObjectsAroundPointInASpiral(num, Vector3.Lerp(startP, endP, (i ) / rimCount),Vector3.Lerp(startP, endP, (i+1) / rimCount) , Mathf.Lerp(radius,radiusEnd,i/rimCount),cw);
			if(useAlternateCW)
				cw = UnityEngine.Random.Range(0,2) == 0 ? false : true;

			// Once prefab passes run out, both the loop bound and the divisor become rims*3, e.g.
			// with rims = 10 the next ring at i = 6 spans 0.2 to 0.233.
			if (prefabSpawnIndexLoops <= 0)
				rimCount = rims*3;
		}
	}
}
