using UnityEngine;

/// <summary>
/// Spins its object about its own up axis, rotationSpeed degrees per second.
/// </summary>
public class AxisRotator : MonoBehaviour
{
	public float rotationSpeed;

	void Update() {
		transform.Rotate( Vector3.up, rotationSpeed * Time.deltaTime, Space.Self );
	}
}
