/*
 * Moves this object to followTarget's position each frame, either directly or by easing a
 * smoothDeltaTime-scaled fraction of the way.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{
    public Transform followTarget;
    public bool unparentAtAwake;
    public bool followParent;
    public bool lerpFollow;
    public float lerpFollowSpeed = 7f;

    private void Awake()
    {
        // Read before unparenting, since the parent is gone afterwards.
        if( followParent )
        {
            followTarget = transform.parent;
        }

        if( unparentAtAwake )
        {
            transform.parent = null;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame covers a fraction of about smoothDeltaTime × lerpFollowSpeed of the remaining
        // gap.
        if( lerpFollow )
            transform.position = Vector3.Lerp( transform.position, followTarget.position, Time.smoothDeltaTime * lerpFollowSpeed );
        else
            transform.position = followTarget.position;
    }
}
