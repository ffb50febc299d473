// Stand-in for the Unity engine's assets and built-in components: clips, text assets, audio,
// particles, animation, camera, renderers, colliders and static batching. Sound, pictures and
// physics are not produced; each records what it was asked to do.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class TextAsset : Object
	{
		private readonly string content;

		public TextAsset(string name, string text)
		{
			this.name = name;
			content = text;
		}

		public string text
		{
			get { return content; }
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public float volume = 1f;
		private bool playing;

		/// <summary>
		/// Each one-shot played, with its volume.
		/// </summary>
		public readonly List<KeyValuePair<AudioClip, float>> OneShots = new List<KeyValuePair<AudioClip, float>>();

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			// Stays true until Stop, unlike Unity, where a clip that does not loop stops playing
			// at its end.
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip sound, float volumeScale)
		{
			OneShots.Add(new KeyValuePair<AudioClip, float>(sound, volumeScale));
		}
	}

	public class ParticleSystem : Component
	{
		private bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public class Animation : Behaviour
	{
		public float time;
		private bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		public bool Play()
		{
			playing = true;
			// Always true, unlike Unity, which gives false when no default clip can be played.
			return true;
		}

		public void Rewind()
		{
			time = 0;
		}

		public void Update()
		{
			if (playing) time += Time.deltaTime;
		}
	}

	/// <summary>
	/// A pinhole camera looking along its forward axis.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float focal = (Screen.height / 2f) / (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			return new Vector3(Screen.width / 2f + local.x / local.z * focal, Screen.height / 2f + local.y / local.z * focal, local.z);
		}
	}

	public class MeshRenderer : Component
	{
		public bool isPartOfStaticBatch;
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public static class StaticBatchingUtility
	{
		public static GameObject LastRoot;

		public static void Combine(GameObject staticBatchRoot)
		{
			List<GameObject> all = new List<GameObject>();
			foreach (Component renderer in staticBatchRoot.GetComponentsInChildren(typeof(MeshRenderer))) all.Add(renderer.gameObject);
			Combine(all.ToArray(), staticBatchRoot);
		}

		public static void Combine(GameObject[] gameObjects, GameObject staticBatchRoot)
		{
			// Only flags the renderers; Unity also merges their meshes.
			LastRoot = staticBatchRoot;
			foreach (GameObject gameObject in gameObjects)
			{
				MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
				if (renderer != null) renderer.isPartOfStaticBatch = true;
			}
		}
	}
}
