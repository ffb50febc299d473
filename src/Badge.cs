using UnityEngine;

/// <summary>
/// Scene-configured AltaLor badge that a suit carries.
/// </summary>
public class Badge : MonoBehaviour
{
	public string Id;
	public string Name;
	public int Type;
}
