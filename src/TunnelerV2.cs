/*
 * Spawns prefabToSpawn at this object's position and rotation once in Start, then again every
 * frequenzy seconds. Each frame, every spawned object moves along its own local negative z axis at
 * speed units per second. When a spawn brings the list to maxObjects, the oldest object is
 * destroyed, so maxObjects - 1 remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class TunnelerV2 : MonoBehaviour {

    public int maxObjects = 200;
    public GameObject prefabToSpawn;
    public List<GameObject> objects;
    public float frequenzy = 1;
    public float currentDuration;
    public float speed = 10;

    // Use this for initialization
    private void Awake()
    {
        this.objects = new List<GameObject>();
    }
    void Start () {
        this.SpawnObject();
    }

    private void SpawnObject()
    {
        GameObject g = GameObject.Instantiate(prefabToSpawn);
        g.transform.position = this.transform.position;
        g.transform.rotation = this.transform.rotation;
        this.objects.Add(g);
    }
	
	// Update is called once per frame
	void Update () {
        // The frame that spawns adds no deltaTime, so the timer starts again from 0 on the next
        // frame.
        if(this.currentDuration >= this.frequenzy)
        {
            this.currentDuration = 0;
            this.SpawnObject();
            if (this.objects.Count >= this.maxObjects)
            {
                GameObject.Destroy(this.objects[0]);
                this.objects.RemoveAt(0);
            }
        }
        else
        {
            this.currentDuration += Time.deltaTime;
        }
        for (int i = 0; i < this.objects.Count; i++)
        {
            this.objects[i].transform.Translate(0, 0, -Time.smoothDeltaTime * this.speed);
        }
    }
}
