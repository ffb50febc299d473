/*
 * When collected, adds score and bonus time to the current game, two seconds more with the Moon
 * suit, then starts the time effect at the pickup's screen position.
 */
using System;
using UnityEngine;

public class TimePickup : Pickup
{
	public int BonusTime = 10; // seconds
	public int BonusScore = 25;
	
    protected override void ApplyPickupBehavior()
    {
		GameManager.Instance.LocalPlayer.AddToScore(ScoreType.TimePickup, BonusScore);

		int secs = BonusTime;
		if(LevelManager.Instance.Suit.Type == SuitType.Moon)
			secs += 2;
		GameManager.Instance.Game.BonusTime += TimeSpan.FromSeconds(secs);
		
		Camera camera = OrbitalCameraController.Instance.camera;
		Vector3 screenPos = camera.WorldToScreenPoint(transform.position);
		TimeSpellController.Instance.Activate(screenPos);
    }
}
