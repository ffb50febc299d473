using System;
using UnityEngine;

/// <summary>
/// The player's ball: while the run is going, pressing starts aiming and releasing stops it.
/// </summary>
public class PlayerController : Singleton<PlayerController>
{
	public event EventHandler StartedAiming;
	public event EventHandler StoppedAiming;

	void Update()
	{
		if (!GameManager.Instance.Game.Running)
			return;
		if (Input.GetMouseButtonDown(0) && StartedAiming != null)
			StartedAiming(this, EventArgs.Empty);
		if (Input.GetMouseButtonUp(0) && StoppedAiming != null)
			StoppedAiming(this, EventArgs.Empty);
	}
}
