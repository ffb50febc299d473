using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts every test as a fresh start of the game with a new player: no objects, no saved
	/// keys, nothing recorded by the stand-ins.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		private readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

		protected GameTest()
		{
			Engine.Reset();
			PlayerPrefs.FilePath = prefsPath;
			Debug.Echo = false;
			Debug.Messages.Clear();
			AnalyticsService.Events.Clear();
			AnalyticsService.Parameters.Clear();
			AnalyticsService.Checkpoints.Clear();
			EtceteraAndroid.Calls.Clear();
			P31.Billing.SetPaid(false);
			LevelManager.SuitMenuRequested = false;
			SystemInfo.deviceModel = "samsung GT-I9300";
			SystemInfo.graphicsDeviceName = "Mali-400 MP";
			Scenes.ConfigUrl = "file://" + Path.Combine(Scenes.DataFolder, "config.json");
			Scenes.Install();
		}

		public virtual void Dispose()
		{
			Engine.Reset();
			File.Delete(prefsPath);
		}

		protected static T Find<T>() where T : UnityEngine.Object
		{
			return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
		}

		/// <summary>
		/// Loads the menu scene and runs frames until its config has been read.
		/// </summary>
		protected static void LoadMenu()
		{
			Engine.LoadScene(Scenes.MenuScene);
			Scenes.WaitForConfig();
		}

		/// <summary>
		/// Loads a level's scene as the level menu's Play does, and runs its first frame.
		/// </summary>
		protected static void LoadLevel(string levelId)
		{
			Engine.LoadScene(Scenes.MenuScene);
			LevelManager.Instance.LoadLevel(levelId);
			Engine.Step();
			Engine.Step();
		}
	}
}
