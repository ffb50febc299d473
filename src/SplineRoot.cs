/*
 * Copies this spline's settings into a HermiteSplineController and makes this object its spline
 * root, activating it first.
 */
using UnityEngine;

public class SplineRoot : MonoBehaviour
{
	public eOrientationMode OrientationMode;
	public eWrapMode WrapMode;
	public float Duration = 10.0f;
	public float Tension = 0.5f;
	public bool AutoClose = true;

	public void Apply (HermiteSplineController controller)
	{
		gameObject.SetActive(true);
		controller.Duration = Duration;
		controller.OrientationMode = OrientationMode;
		controller.WrapMode = WrapMode;
		controller.AutoClose = AutoClose;
		controller.SplineRoot = gameObject;
		// Tension goes to the controller's interpolator rather than to the controller itself.
		controller.mSplineInterp.Tension = Tension;
	}

}
