/*
 * Holds scene references and exposes public methods that animation events can call by name;
 * PlayClock starts playback of the assigned Clock particle system.
 */
using UnityEngine;

public class TMinusAnimationEventHandler : MonoBehaviour
{
	public ParticleSystem Clock;
	public GameObject Lightnings;
	public NumericTweenBinding NumericTween;
	
	public TMinusAnimationEventHandler ()
	{
	}

	public void PlayClock()
	{
		Clock.Play();
	}

	public void PlayLightning()
	{
	}

	public void StopLightning()
	{
	}

	public void PauseNumericTween()
	{
	}

	public void PlayNumericTween()
	{
	}
}
