/*
 * Puts the camera into an orthographic projection built from orthographicSize and the screen
 * aspect. Once the main audio time reaches startAtTimeStamp, offset by the scene start time, it
 * asks the required MatrixBlender to blend to the perspective projection and then removes itself.
 */
using UnityEngine;

[RequireComponent(typeof(MatrixBlender))]
public class PerspectiveSwitcher : MonoBehaviour
{
	public float fov = 60.0f;
	public float near = 0.3f;
	public float far = 1000.0f; 
	public float orthographicSize = 50f;

	public float startAtTimeStamp = 2.3f;

	public float switchDuration = 1f;

	Matrix4x4 ortho;
	Matrix4x4 perspective;
	float aspect;
	MatrixBlender blender;

	bool orthoOn;
	private Camera m_camera;
	public Vector3 perspectivePosition;
	public Vector3 ortoPosition;
	private AudioSource asrc;
     
	void Start()
	{
		SceneStartTime sst = transform.root.gameObject.GetComponent<SceneStartTime>();
		if (sst != null)
		{
			startAtTimeStamp += sst.sceneStartTime;
		}

		aspect = (float)Screen.width / Screen.height;
		// With a 16:9 screen (aspect ≈ 1.778) and a size of 50, the view spans ±88.9 horizontally
		// and ±50 vertically.
		ortho = Matrix4x4.Ortho( -orthographicSize  * aspect, orthographicSize  * aspect, -orthographicSize,  orthographicSize, near, far );
		perspective = Matrix4x4.Perspective( fov, aspect, near, far );
		m_camera = GetComponent<Camera>();
		m_camera.projectionMatrix = ortho;
		orthoOn = true;
		blender = (MatrixBlender)GetComponent( typeof( MatrixBlender ) );
		asrc = DemoController.Instance().MAIN_AUDIOSOURCE;
	}

	void Update()
	{
		if (startAtTimeStamp <= asrc.time)
		{
			// orthoOn is true from Start and is toggled only here, just before Destroy, so this
			// branch always blends to perspective.
			orthoOn = !orthoOn;

			if ( orthoOn )
				ResetCameraToOrto( switchDuration,true );
			else
				ResetCameraToPerspective( switchDuration,true );
			Destroy(this);
		}
	}

	public void ResetCameraToPerspective(float duration,bool instant)
	{
		// The target matrix and its position are passed first and the other position second;
		// ResetCameraToOrto passes them in the opposite order.
		blender.BlendToMatrix( perspective, duration, 8 , perspectivePosition, ortoPosition,instant); 
	}

	public void ResetCameraToOrto(float duration,bool instant)
	{
		blender.BlendToMatrix( ortho, duration, 8 ,ortoPosition, perspectivePosition,instant); 
	}
}
