using UnityEngine;

/// <summary>
/// A piece of level music on this object's AudioSource, silent until a subclass plays it.
/// </summary>
public class LevelMusic : MonoBehaviour
{
	public virtual void Start()
	{
		SetPlaying(false);
	}

	public void SetPlaying(bool playing)
	{
		if (playing)
		{
			if (!audio.isPlaying)
				audio.Play();
		}
		else
		{
			audio.Stop();
		}
	}
}
