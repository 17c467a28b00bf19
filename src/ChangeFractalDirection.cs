/*
 * Sets the material's _Speed property to initialSpeed at Start, then negates it once when the main
 * audio time reaches changeDirectionAt. A value of -1 disables the switch, and the time is not
 * offset by scene start.
 */
using UnityEngine;

public class ChangeFractalDirection : MonoBehaviour {

	[SerializeField] private Material material;
	[SerializeField] private float initialSpeed = 1f;
	public float changeDirectionAt = -1f;
	
	private AudioSource asrc;
	private bool directionChanged;
	void Start() {
		asrc = DemoController.Instance().MAIN_AUDIOSOURCE;
		material.SetFloat("_Speed", initialSpeed);
	}

	void Update () {
		if (!directionChanged && asrc.time >= changeDirectionAt && changeDirectionAt != -1)
		{
			material.SetFloat("_Speed", -1*initialSpeed);
			directionChanged = true;
		}
	}
}
