/*
 * Hides the TextMesh text in Awake and reveals it one letter at a time as the main audio time
 * passes, starting at startTimeStamp plus any SceneStartTime offset. With reverse set, it removes
 * letters from the front instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextPrinter : MonoBehaviour {
	TextMesh tm;
	int letterindex;
	float currentDuration;
	public bool reverse;
	string text="";
	AudioSource asrc;
	public float startTimeStamp;
    public float durationPerLetter=0.5f;
	List<float> letterIndexTime;
	// Use this for initialization
	void Awake () {
		letterIndexTime = new List<float>();
		tm = gameObject.GetComponent<TextMesh>();
		text = tm.text;
		tm.text = "";
	}

	void Start(){
		asrc=DemoController.Instance().MAIN_AUDIOSOURCE;
		SceneStartTime sst = transform.root.gameObject.GetComponent<SceneStartTime>();
		if (sst!=null){
			startTimeStamp+=sst.sceneStartTime;
		}
		
		float timestamp = startTimeStamp;
		foreach (char c in text.ToCharArray())
		{
			// With startTimeStamp 3 and 0.5 per letter, letters are due at 3, 3.5, 4 and so on.
			letterIndexTime.Add(timestamp);
			timestamp += durationPerLetter;
		}
	}
	// Update is called once per frame
	void Update () {
		if (asrc.time>=startTimeStamp){
			for (int i = 0; i < letterIndexTime.Count; i++)
			{
				// The last letter whose time has passed wins, so the shown text follows the
				// current audio time.
				if (asrc.time >= letterIndexTime[i])
				{
					if (reverse)
					{
						tm.text = text.Substring(i + 1, text.Length - (i+1));
					}
					else
					{
						tm.text = text.Substring(0, i + 1);
					}
				}
			}
		}
	}
}
