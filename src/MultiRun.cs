/*
 * Gives each child Animator a run speed and a random width and height, and spins this object at
 * direction × rotationSpeed degrees per second.
 */
using UnityEngine;

public class MultiRun : MonoBehaviour
{	
	public float animationSpeed = 1f;
	public float rotationSpeed = 1.337f;
	public Vector3 direction = Vector3.zero;

	void Start()
	{
		foreach( Animator anim in gameObject.GetComponentsInChildren<Animator>( ) )
		{
			anim.SetFloat( "runspeed", animationSpeed );
			
			Vector3 scale = anim.transform.localScale;

			int change = Random.Range( 0, 2 );

			float widthFactor = Random.Range( 0.8f, 1.2f );
			float heightFactor = Random.Range( 0.9f, 1.1f );

			// Both x and z become the original x times a single width factor.
			scale.x = scale.z = scale.x * widthFactor;
			scale.y = scale.y * heightFactor;
			
			anim.transform.localScale = scale;
		}
	}

	void Update()
	{
		transform.Rotate( direction * rotationSpeed * Time.deltaTime );
	}
}
