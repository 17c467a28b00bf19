/*
 * In Awake, wraps each listed symbol in a new parent object under this one and attaches timed
 * ScaleFromTo and ColorTo components, staggering each symbol's start by a quarter second. Symbols
 * whose parent name contains "yy" get a different colour schedule and flasher settings. In Update,
 * once the main audio time reaches timeStampToAddSecondAutoRotator, it adds an AutoRotator to this
 * object about its local y axis.
 */
using UnityEngine;

public class SymbolCrownRiggController : MonoBehaviour {
    public Transform[] symbols;
    public float startTimeStamp;
    public float endTimeStamp;
    public float timeStampToAddSecondAutoRotator=66;
    AudioSource asrc;
    void Awake () {
     SetupSymbols();
    }
    // Use this for initialization
    void Start () {
     asrc=DemoController.Instance().MAIN_AUDIOSOURCE;
    }
    void SetupSymbols(){
        //for each symbol  
        for (int i=0;i<symbols.Length;i++){
            Transform symbol = symbols[i];
            //create a parent gameobject called symbolname_parent 
            GameObject parentObj = new GameObject(symbol.name + "_parent");
            //move into it, alignment is dont care 
            parentObj.transform.parent=transform;
            parentObj.transform.localPosition=Vector3.zero;
            parentObj.transform.rotation=Quaternion.identity;
            parentObj.transform.localScale=new Vector3(1,1,1);
            //move the symbol inside parent
            symbol.parent=parentObj.transform;
            //add scale from to to that parent
            ScaleFromTo sft = parentObj.AddComponent<ScaleFromTo>();
            // Symbol i starts scaling at startTimeStamp + 0.25*i and ends 2 seconds later. With
            // startTimeStamp 10, the third symbol (i = 2) runs from 10.5 to 12.5.
            sft.startTimeStamp=startTimeStamp+(i*0.25f);
            sft.target=Vector3.one;
            sft.start=new Vector3(10,10,10);
            sft.endTimeStamp=sft.startTimeStamp+2;
            // The parent is set to sft.start right away instead of being left at scale one.
            parentObj.transform.localScale=sft.start;
            //COLOR TO LOGIC
            //the first color is set to red, sec to white 
            if (!parentObj.name.Contains("yy")){
                ColorTo ct = symbol.gameObject.AddComponent<ColorTo>();
                // Two ColorTo steps on the same material follow the scale: red to white over 0.1
                // s, then white back to red over the next 0.1 s. For a scale end of 12.5 these run
                // 12.6 to 12.7 and 12.7 to 12.8.
                ct.startTimeStamp=sft.endTimeStamp+0.1f;
                ct.endTimeStamp=sft.endTimeStamp+0.2f;
                ct.colorStart=new Color(1,0,0,1);
                ct.colorEnd=new Color(1,1,1,1);
                ct.effectMaterial=symbol.gameObject.GetComponentInChildren<Renderer>().material;
                ColorTo ct2 = symbol.gameObject.AddComponent<ColorTo>();
                ct2.startTimeStamp=sft.endTimeStamp+0.2f;
                ct2.endTimeStamp=sft.endTimeStamp+0.3f;
                ct2.colorStart=new Color(1,1,1,1);
                ct2.colorEnd=new Color(1,0,0,1);
                ct2.effectMaterial=symbol.gameObject.GetComponentInChildren<Renderer>().material;
            } else {
                ColorTo ct2 = symbol.gameObject.AddComponent<ColorTo>();
                // For "yy" symbols, one white-to-red step uses fixed times 62 to 62.5, in line
                // with the flasher end of 62 set below.
                ct2.startTimeStamp=62f;
                ct2.endTimeStamp=62.5f;
                ct2.colorStart=new Color(1,1,1,1);
                ct2.colorEnd=new Color(1,0,0,1);
                ct2.effectMaterial=symbol.gameObject.GetComponentInChildren<Renderer>().material;
            }
            ColorTo final = symbol.gameObject.AddComponent<ColorTo>();
            // A third ColorTo takes red alpha from 0 to 1 over the last second of the scale step.
            final.startTimeStamp=sft.startTimeStamp+1;
            final.endTimeStamp=sft.endTimeStamp;
            final.colorStart=new Color(1,0,0,0);
            final.colorEnd=new Color(1,0,0,1);
            final.effectMaterial=symbol.gameObject.GetComponentInChildren<Renderer>().material;

            ColorFlasher cf = symbol.gameObject.GetComponentInChildren<ColorFlasher>();
            // The symbol's existing ColorFlasher starts 0.01 s after its scale step ends.
            cf.startTimeStamp=sft.endTimeStamp+0.01f;

            if (parentObj.name.Contains("yy")){
                cf.endTimeStamp=62;
                 cf.intencity=0.05f;
                 cf.colors[0]=new Color(1,1,1,1);
                 cf.colors[1]=new Color(1,0,0,1);
                 cf.endAtTimeStamp=true;
            }

        }
    }
    // Update is called once per frame
    void Update () {
        if (asrc.time>=timeStampToAddSecondAutoRotator){
            AutoRotator ar = gameObject.AddComponent<AutoRotator>();
            ar.direction=new Vector3(0,1,0);
            ar.speed=3.337f;
            ar.useLocalRotation=true;
            // Pushing the timestamp far past any playback time stops another AutoRotator from
            // being added on later frames.
            timeStampToAddSecondAutoRotator=777777;
        }
	}
}
