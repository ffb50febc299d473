using UnityEngine;

/// <summary>
/// A trigger that applies its behaviour when entered, then turns itself off.
/// </summary>
public abstract class Pickup : MonoBehaviour
{
	protected abstract void ApplyPickupBehavior();

	void OnTriggerEnter(Collider other)
	{
		ApplyPickupBehavior();
		gameObject.SetActive(false);
	}
}
