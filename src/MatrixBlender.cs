using System.Collections;
using UnityEngine;

/// <summary>
/// Blends the camera's projection matrix towards a target matrix over a duration, eased by a power
/// of the time fraction, and moves the camera between two local positions on the way.
/// </summary>
public class MatrixBlender : MonoBehaviour
{
	public void BlendToMatrix(Matrix4x4 targetMatrix, float duration, float ease, Vector3 newPosition, Vector3 oldPosition, bool instant)
	{
		// With instant only the position jumps; the matrix still blends over duration.
		if (instant)
		{
			transform.localPosition = newPosition;
		}
		StartCoroutine(LerpFromTo(GetComponent<Camera>().projectionMatrix, targetMatrix, duration, ease, newPosition, oldPosition, instant));
	}

	IEnumerator LerpFromTo(Matrix4x4 src, Matrix4x4 dest, float duration, float ease, Vector3 newPosition, Vector3 oldPosition, bool instant)
	{
		Camera cam = GetComponent<Camera>();
		float startTime = Time.time;
		while (Time.time - startTime < duration)
		{
			// For example, halfway through with ease 8 the matrix has moved 0.5^8 ≈ 0.004 of the way.
			float t = Mathf.Pow((Time.time - startTime) / duration, ease);
			cam.projectionMatrix = MatrixLerp(src, dest, t);
			if (!instant)
			{
				transform.localPosition = Vector3.Lerp(oldPosition, newPosition, t);
			}
			yield return null;
		}
		cam.projectionMatrix = dest;
		if (!instant)
		{
			transform.localPosition = newPosition;
		}
	}

	static Matrix4x4 MatrixLerp(Matrix4x4 from, Matrix4x4 to, float t)
	{
		Matrix4x4 ret = new Matrix4x4();
		for (int i = 0; i < 16; i++)
		{
			ret[i] = Mathf.Lerp(from[i], to[i], t);
		}
		return ret;
	}
}
