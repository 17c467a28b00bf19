using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spins around one random world axis, switching to a new random axis every 180 degrees, for
/// rotationDuration seconds.
/// </summary>
public class RandomRotator : MonoBehaviour
{
    public float rotationDuration = 60f; // Duration of time to continue rotating, in seconds
    public float rotationSpeed = 60f; // Speed of rotation (in degrees per second)

    private float currentRotation = 0f; // Current rotation of object in degrees
    private Vector3 rotationAxis; // Axis of rotation
    private bool canRotate = false;

    private void Start()
    {
        // The coroutine sets canRotate before its first yield, so rotation is enabled before the
        // first Update.
        StartCoroutine( RotationTimer() );
        SetRandomRotationAxis();
    }

    private void Update()
    {
        // Check if it's still time for the object to rotate
        if (canRotate)
        {
            // Rotate the object along the random axis
            float rotationAmount = rotationSpeed * Time.deltaTime;
            // The axis is one of the three unit vectors, so rotationAmount is purely degrees about
            // it.
            transform.Rotate(rotationAxis * rotationAmount);
            currentRotation += rotationAmount;
            
            // If the object has rotated 180 degrees, set a new random rotation axis
            if (currentRotation >= 180f)
            {
                SetRandomRotationAxis();
            }
        }
    }

    // Sets a random rotation axis
    private void SetRandomRotationAxis()
    {
        // Calculate a random rotation axis
        int axis = Random.Range(0, 3);
        switch (axis)
        {
            case 0: // X-axis
                rotationAxis = Vector3.right;
                break;
            case 1: // Y-axis
                rotationAxis = Vector3.up;
                break;
            case 2: // Z-axis
                rotationAxis = Vector3.forward;
                break;
        }
        currentRotation = 0f;
    }

	IEnumerator
	RotationTimer()
	{
		canRotate = true;

		yield return new WaitForSeconds( rotationDuration );

		canRotate = false;
	}
}
