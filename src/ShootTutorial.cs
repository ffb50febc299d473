/*
 * Keeps a tutorial object at a fixed distance from the origin along the player's position, facing
 * along the surface away from the launchpad, and hides it while the player aims or after the level
 * completes.
 */
using System;
using UnityEngine;

public class ShootTutorial : MonoBehaviour
{
	public float Altitude = 6f;
	private Transform t;
	private Transform tPlayer;

	public void Start()
	{
		// Cache transforms
		t = transform;
		tPlayer = Singleton<PlayerController>.Instance.transform;

		// Subscribe to interesting events
		Singleton<PlayerController>.Instance.StartedAiming += OnStartedAiming;
		Singleton<PlayerController>.Instance.StoppedAiming += OnStoppedAiming;
		Singleton<GameManager>.Instance.Completed += OnLevelCompleted;
	}
	
	public void LateUpdate()
	{
		Transform tLaunchpad = Singleton<GameManager>.Instance.Launchpad.transform;
		Vector3 upVector = tPlayer.position.normalized;
		Vector3 lookVector = (tPlayer.position - tLaunchpad.position).normalized;
		Vector3 alongVector = Vector3.Cross(lookVector, upVector);
		// The two cross products strip the part of lookVector that lies along upVector, which
		// leaves a direction tangent to the surface for LookAt.
		Vector3 projectedLookVector = Vector3.Cross(upVector, alongVector);
		t.position = (tPlayer.position.normalized * Altitude);
		t.LookAt(t.position + projectedLookVector, upVector);
	}
	
	private void OnStartedAiming (object sender, System.EventArgs e)
	{
		gameObject.SetActive(false);
	}

	private void OnStoppedAiming(object sender, System.EventArgs e)
	{
		gameObject.SetActive(true);
		// Rewinding first makes the animation restart from its beginning each time aiming stops.
		if (animation != null) 
		{
			animation.Rewind();
			animation.Play();
		}
	}
	
    private void OnLevelCompleted(object sender, EventArgs e)
    {
        gameObject.SetActive(false);
    }
}
