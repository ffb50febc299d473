/*
 * Holds the auto-detected quality level and whether detection has run, on one object kept across
 * scene loads, so QualityManager can skip detection once Detected is set.
 */
using UnityEngine;

namespace Quality
{
	public class QualitySetting : Singleton<QualitySetting>
	{
		public bool Detected = false;
		public Level DetectedLevel = Level.Beautiful;

		public void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		public static void Init()
		{
			if (!InstanceExists())
			{
				Create();
			}
		}
		
		private static bool InstanceExists()
		{
			if (instance != null) { return true; }
			// Reuses a component already in the scene before Create builds a new one.
			instance = (QualitySetting) FindObjectOfType(typeof(QualitySetting));
			return (instance != null);
		}
		
		private static void Create()
		{
			GameObject gameObject = new GameObject("QualitySetting");
			gameObject.AddComponent("QualitySetting");
			instance = gameObject.GetComponent<QualitySetting>();
		}
	}
}
