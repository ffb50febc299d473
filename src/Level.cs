using UnityEngine;

/// <summary>
/// Scene-configured level definition: the scene it loads, the crystals placed in it and its time
/// limit in seconds.
/// </summary>
public class Level : MonoBehaviour
{
	public string Id;
	public string Name;
	public string SceneName;
	public int Crystals;
	public int TimeLimit = 120;
}
