/*
 * Each time the component is enabled, it rolls against Probability and then plays one random clip
 * at a random volume and pitch, either at once or after a random delay; subclasses can override
 * clip choice and clip acceptance.
 */
using System;
using UnityEngine;

public class RandomStartSound : MonoBehaviour {
	private const int RandomAttempts = 10;
	public AudioClip[] Sounds;
	public float Probability = 1.0f;
	public float MinDelay = 0f;
	public float MaxDelay = 0f;
	public float MinVolume = 1.0f;
	public float MaxVolume = 1.0f;
	public float MinPitch = 1.0f;
	public float MaxPitch = 1.0f;
	public AudioSource Source;

	public void OnEnable () {
		ScheduleRandomSound();
	}

	private void ScheduleRandomSound ()
	{
		// Random.value lies between 0 and 1, so a Probability of 1 never skips.
		if (UnityEngine.Random.value > Probability) { return; }
		if (MinDelay == 0 && MaxDelay == 0) 
		{
			PlayRandomSound();
		} 
		else
		{
			float delay = UnityEngine.Random.Range(MinDelay, MaxDelay);
			// Invoke finds the method by its name, so renaming PlayRandomSound would break the
			// delayed path.
			this.Invoke("PlayRandomSound", delay);
		}
	}

	protected virtual void PlayRandomSound ()
	{
		AudioSource source = Source ? Source : audio;
		// Nothing plays if the source is missing or inactive when this runs, which a delayed call
		// can meet.
		if (!source || !source.gameObject.activeInHierarchy) {return;}
		AudioClip sound = getRandomClip();
		float volume = UnityEngine.Random.Range(MinVolume, MaxVolume);
		if (sound) {
			source.pitch = UnityEngine.Random.Range(MinPitch, MaxPitch);
			source.PlayOneShot(sound, volume);
		}
	}

	protected virtual AudioClip getRandomClip ()
	{
		var length = Sounds.Length;
		AudioClip sound = null;
		if (length <= 0) {
			return null;
		}
		
		if (length == 1) {
			return Sounds[0];
		}
		
		for (int i=0;i < RandomAttempts;i++) {
			sound = Sounds[UnityEngine.Random.Range(0, length)];
			if (isClipAcceptable(sound))
				return sound;
		}
		// We failed to find a suitable clip in 10 tries.
		return sound;
	}

	virtual protected bool isClipAcceptable (AudioClip clip)
	{
		return true;
	}

}
