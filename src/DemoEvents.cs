using UnityEngine;

public class DemoEvents : MonoBehaviour
{
    public delegate void OnDemoStart();
    public static event OnDemoStart onDemoStart;

    public static void DemoStart()
    {
        // Without subscribers the event is null, so it is checked before raising.
        if (onDemoStart != null)
        {
            onDemoStart();
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
