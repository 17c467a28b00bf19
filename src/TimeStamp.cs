/*
 * Each frame, writes the time of the first AudioSource under the root to this object's TextMesh as
 * "[mm:ss:hh]". For example, 75.456 s becomes "[01:15:46]". Minutes do not wrap.
 */
using UnityEngine;

public class TimeStamp : MonoBehaviour
{
    TextMesh text;
    public AudioSource asrc;

    void Awake()
    {
        text = gameObject.GetComponent<TextMesh>();
    }

    void Start()
    {
        // Any AudioSource assigned in the Inspector is replaced here.
        asrc = transform.root.GetComponentInChildren<AudioSource>();
    }

    string FormatTime(float time)
    {
        // Rounded to hundredths first, as F2 rounds, so 5.996 shows as 06:00 and not as 05:00.
        time = (int)(time * 100 + 0.5f) / 100f;
        int intTime = (int)time;
        int minutes = intTime / 60;
        int seconds = intTime % 60;
        string minutesStr = minutes.ToString();

        if (minutes < 10)
        {
            minutesStr = "0" + minutesStr;
        }

        string secondsStr = seconds.ToString();

        if (seconds < 10)
        {
            secondsStr = "0" + secondsStr;
        }

        string separator = ".";
        // The decimal separator in F2 output depends on the current culture, so "." is tried first
        // and "," is the fallback.
        if (time.ToString("F2").Split(separator)?.Length <= 1)
        {
            separator = ",";
        }
        // The part after the separator is the two-digit hundredths.
        string remainderStr = time.ToString("F2").Split(separator)?[1];

        string result = "[" + minutesStr + ":" + secondsStr + ":" + remainderStr +"]";

        return result;
    }

    void Update()
    {
        text.text = FormatTime(asrc.time);
    }
}
