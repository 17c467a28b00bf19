/*
 * Builds a tunnel of skulls. Every intencity seconds it spawns a copy of prefab as a child at this
 * object's position, removes its ColorFlasher components and gives it its own material. Each
 * frame, every segment grows in x and y and moves forward along the parent's local z axis.
 */
using System.Collections.Generic;
using UnityEngine;

public class Vortex : MonoBehaviour
{
    public GameObject prefab;
    public float currenttime = 0;
    public float intencity = 1;
    public float speed = 1;
    private List<GameObject> segments;
    public int maxSegments = 40;
    public Material spawnedSkullMaterial;
    private bool nextIsRed;
    void Start()
    {
        segments = new List<GameObject>();
    }

    private void SpawnSkull()
    {
        GameObject t = GameObject.Instantiate(prefab);
        ColorFlasher[] flashers = t.GetComponentsInChildren<ColorFlasher>();
        foreach (ColorFlasher f in flashers)
        {
            Destroy(f);
        }
        // Each skull gets its own copy of the material so that its colour can be set separately.
        // The colours alternate: the first skull is black because nextIsRed starts false.
        Material newMaterial = GameObject.Instantiate(this.spawnedSkullMaterial);
        newMaterial.color = nextIsRed? Color.red :  Color.black;
        nextIsRed = !nextIsRed;
        Renderer[] rends = t.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rends)
        {
            r.material = newMaterial;
            r.receiveShadows = false;
        }
        t.transform.parent = this.transform;
        t.transform.position = this.transform.position;
        t.transform.localRotation = Quaternion.identity;


        this.segments.Add(t);
    }

    // Update is called once per frame
    void Update()
    {
        if (currenttime >= intencity)
        {
            currenttime = 0;
            SpawnSkull();
        }
        else
        {
            currenttime += Time.deltaTime;
        }

        for (int i = 0; i < this.segments.Count; i++)
        {
            Vector3 scale = this.segments[i].transform.localScale;
            // Growth is proportional to the current size, so x and y scale by (1 + deltaTime ×
            // speed) each frame, which grows roughly exponentially over time; z is fixed at 2
            // whatever the prefab's scale.
            scale.x += scale.x * (Time.deltaTime * this.speed);
            scale.y += scale.y * (Time.deltaTime * this.speed);
            scale.z = 2;
            this.segments[i].transform.localScale = scale;

            Vector3 localp = this.segments[i].transform.localPosition;
            // Movement uses smoothDeltaTime and a speed 10% higher than the growth rate.
            localp.z += Time.smoothDeltaTime * (this.speed * 1.1f);
            this.segments[i].transform.localPosition = localp;
        }
        // Only one segment is removed per frame. Because at most one is spawned per frame, the
        // count never exceeds maxSegments + 1 at this check.
        if(this.segments.Count > this.maxSegments)
        {
            GameObject.Destroy(this.segments[0]);
            this.segments.RemoveAt(0);
        }

    }
}
