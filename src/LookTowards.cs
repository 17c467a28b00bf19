using UnityEngine;

/// <summary>
/// Each frame aims this object at target using lookVector as up, then applies an extra local
/// rotation.
/// </summary>
public class LookTowards : MonoBehaviour
{
    public Transform target;
    public Vector3 lookVector = Vector3.forward;
    public Vector3 manualAdjustment = Vector3.zero;
    public bool lookTowards;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if( lookTowards )
        {
            transform.LookAt( target, lookVector );
            // Applied after LookAt so the offset is relative to the aimed orientation, e.g.
            // correcting a model that faces another axis.
            transform.Rotate( manualAdjustment );
        }
    }
}
