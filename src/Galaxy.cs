using UnityEngine;

/// <summary>
/// Scene-configured galaxy definition: its levels in order, the crystals it costs and the suit it
/// grants.
/// </summary>
public class Galaxy : MonoBehaviour
{
	public string Id;
	public string Name;
	public int CrystalsToUnlock;
	public Level[] Levels;
	public Suit Suit;
}
