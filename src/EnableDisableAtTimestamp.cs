/*
 * Turns the Camera on this object on at setEnableAt and off at setDisableAt, each once, by main
 * audio time. A value of -1 turns off that switch.
 */
using UnityEngine;

public class EnableDisableAtTimestamp : MonoBehaviour
{

    public float setEnableAt = -1;
    public float setDisableAt = -1;

    AudioSource asrc;

    /// <summary>
    /// Each switch fires once, so other code can toggle the camera afterwards without being
    /// overridden.
    /// </summary>
    bool hasSetEnable = false;
    bool hasSetDisable = false;

    Camera cam;

    // Use this for initialization
    void Start()
    {
        asrc = DemoController.Instance().MAIN_AUDIOSOURCE;
        cam = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if(hasSetEnable == false  && (asrc.time >= setEnableAt) && setEnableAt != -1)
        {
            cam.enabled = true;
            hasSetEnable = true;
        }

        // If both times have passed, both switches fire in the same frame, and the camera ends up
        // off.
        if(hasSetDisable == false && (asrc.time >= setDisableAt) && setDisableAt != -1)
        {
            cam.enabled = false;
            hasSetDisable = true;
        }
    }
}
