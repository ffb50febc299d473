/*
 * Each late update, points the object at the world origin, using the camera's up.
 */
using UnityEngine;

public class PlanetBillboard : MonoBehaviour
{
	
	public void LateUpdate ()
	{
		Vector3 lookUp = OrbitalCameraController.Instance.transform.up;

		transform.LookAt(Vector3.zero, lookUp);
	}
}
