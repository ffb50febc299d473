/*
 * Holds only a snap radius, 5 by default, for other code to read.
 */
using UnityEngine;

public class PlanetSnapSurface : MonoBehaviour
{
	public float SnapRadius = 5.0f;

}
