using UnityEngine;

/// <summary>
/// Turns the turntable under the centred train while enabled.
/// </summary>
public class CenterBaseRotation : MonoBehaviour
{
	public float mf_RotationSpeed = 10f;

	private void Update()
	{
		Vector3 angles = transform.localEulerAngles;
		transform.localRotation = Quaternion.Euler(angles.x, angles.y + mf_RotationSpeed * Time.deltaTime, angles.z);
	}
}
