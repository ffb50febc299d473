/*
 * Per-suit data: id, name, details, type, default lock flag and badge.
 */
using UnityEngine;

public class Suit : MonoBehaviour
{
	public string Id;
	public string Name;
	public string Details;
	public SuitType Type;
	public bool DefaultLocked = true;
	public Badge Badge;
}
