using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns skulls in front of the camera once every intencity seconds, and each frame grows them and
/// pushes them away to form a vortex.
/// </summary>
public class Skull : MonoBehaviour {
    public GameObject skull;
    public float currenttime;
    public float intencity = 1;
    public float speed = 1;
    public int maxSkull = 40;
    public float timeStampToStartAt=33;
    public float startSize=180;
    public Color color1=Color.red;
    public Color color2=Color.black;
    public Material spawnedSkullMaterial;
    public float cfIntensity = 0.1f;
    List<GameObject> skulls;
    bool spawnThisCall;
    public bool startAtTimeStamp;
    AudioSource asrc;
    public bool useColorFlasher;
    public bool useEmissiveColor;
    // Use this for initialization
    void Start () {
        asrc=DemoController.Instance().MAIN_AUDIOSOURCE;
        skulls = new List<GameObject>();
    }
    void SpawnSkull()
    {
        // spawnThisCall flips on every call, so only every second call spawns a skull. This also
        // means nm.color below is always color1.
        spawnThisCall = !spawnThisCall;
        if (spawnThisCall)
        {
            GameObject s = GameObject.Instantiate(skull);
            //remove any color flashers from child
            ColorFlasher[] cfs = s.GetComponentsInChildren<ColorFlasher>();
            foreach(ColorFlasher cf2 in cfs)
            {
                // The prefab's own flashers are removed so that only the flasher added below, if
                // any, drives the colour.
                Destroy(cf2);
            }
            //set color
            Material nm = Material.Instantiate(spawnedSkullMaterial);
            nm.color = spawnThisCall ? color1 : color2;
            Renderer[] rl = s.GetComponentsInChildren<Renderer>();
            foreach(Renderer r in rl)
            {
                    r.material=nm;
            }

            
            if (useColorFlasher) {
                ColorFlasher cf = s.AddComponent<ColorFlasher>();
                cf.colors=new Color[2];
                cf.colors[0]=color1;
                cf.colors[1]=color2;
                cf.intencity=cfIntensity;
                if (useEmissiveColor){
                    cf.useEmissiveColor=true;
                }
            }
            Vector3 rot = s.transform.rotation.eulerAngles;
            // The skull is parented to the camera's parent and placed 10 units along local z, so
            // it spawns just ahead of the camera rig.
            s.transform.parent = Camera.main.transform.parent;
            s.transform.localPosition = new Vector3(0, 0, 10f);
            s.transform.localScale = new Vector3(startSize, startSize, s.transform.localScale.z);
            s.transform.LookAt(Camera.main.transform,Vector3.up);
            // The prefab's original x rotation is kept, with the y and z angles that LookAt gave.
            s.transform.rotation=Quaternion.Euler(rot.x,s.transform.rotation.eulerAngles.y,s.transform.rotation.eulerAngles.z);
            skulls.Add(s);
        }

    }
    // Update is called once per frame
    void VortexLogic()
    {
        // Together with the spawnThisCall toggle, a new skull actually appears about every
        // 2*intencity seconds.
        if (currenttime >= intencity)
        {
            currenttime = 0;
            SpawnSkull();
        }
        else
        {
            currenttime += Time.deltaTime;
        }
        //Vortex them;
        for (int i = 0; i < skulls.Count; ++i)
        {
            //grow size

            Vector3 lss = skulls[i].transform.localScale;
            // Growth is exponential: each frame the scale increases by deltaTime*speed of its
            // current size. At speed 1 and 60 fps that is about 1.7% per frame.
            lss.x = lss.x + (lss.x * (Time.deltaTime * speed));
            lss.y = lss.y + (lss.y * (Time.deltaTime * speed));
            lss.z = 2;
            skulls[i].transform.localScale = lss;
            Vector3 lsp = skulls[i].transform.localPosition;
            // Distance also grows in proportion to itself, at a tenth of the growth rate, so
            // skulls speed up as they recede.
            lsp.z = lsp.z + (lsp.z * (Time.smoothDeltaTime * (speed*0.1f)));
            skulls[i].transform.localPosition = lsp;
        }

        // Only one skull is removed per frame, oldest first, which keeps the list close to
        // maxSkull.
        if (skulls.Count > maxSkull)
        {
            Destroy(skulls[0]);
            skulls.RemoveAt(0);
        }
    }
    void Update () {
            if (startAtTimeStamp){
                if (asrc.time>=timeStampToStartAt){
                    VortexLogic();
                }
            } else {
                VortexLogic();
            }

        }
    }
