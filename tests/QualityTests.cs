/*
 * Tests the quality pipeline. The menu scene detects the device and sets the quality level, the
 * main menu's toggle overrides that level and keeps it, and a level scene derives frame rate,
 * shader LOD and a QualityThreshold from it. Detect builds a detector by hand with fixed
 * thresholds, so matching and level mapping are tested without a scene.
 */
using System;
using System.Reflection;
using AndroidDeviceDetection;
using Quality;
using UnityEngine;
using Example;
using Xunit;

namespace Tests
{
	public class QualityTests : GameTest
	{
		[Fact]
		public void TheMenuDetectsTheDeviceOnceAndTheLevelFollowsIt()
		{
			Engine.LoadScene("Menu");
			Assert.Equal((int)Quality.Level.Good, QualitySettings.GetQualityLevel());
			Assert.Equal(Quality.Level.Good, QualityManager.Instance.DetectedQuality);

			// A new model and level 0 before a second menu load still give Good, so detection does
			// not run again, and the two loads leave only one QualitySetting.
			SystemInfo.deviceModel = "samsung GT-I9500";
			QualitySettings.SetQualityLevel(0);
			Engine.LoadScene("Menu");
			Assert.Equal((int)Quality.Level.Good, QualitySettings.GetQualityLevel());
			Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(QualitySetting)));

			// At Good, one step applies 60 fps, a maximum shader LOD of 300 and a
			// QualityThreshold.
			Engine.LoadScene("Level1");
			Engine.Step();
			Assert.Equal(60, Application.targetFrameRate);
			Assert.Equal(300, Shader.globalMaximumLOD);
			Assert.True(GameObject.FindObjectOfType(typeof(QualityThreshold)) != null);
		}

		[Fact]
		public void ToggleQualityCyclesSavesAndNamesTheChoice()
		{
			LoadMenu();
			Valtatro.Golf.GUI.Menu.MainMenu menu = Find<Valtatro.Golf.GUI.Menu.MenuViewModel>().Root.MainMenu;
			Assert.Equal("Auto", menu.Quality);

			menu.ToggleQuality();
			Assert.Equal("Very Low", menu.Quality);
			Assert.Equal(0, QualitySettings.GetQualityLevel());

			// Very Low survives Engine.Reset, and at level 0 the scene runs at 30 fps without a
			// QualityThreshold.
			Engine.Reset();
			LoadMenu();
			menu = Find<Valtatro.Golf.GUI.Menu.MenuViewModel>().Root.MainMenu;
			Assert.Equal("Very Low", menu.Quality);
			Assert.Equal(0, QualitySettings.GetQualityLevel());
			Engine.LoadScene("Level1");
			Engine.Step();
			Assert.Equal(30, Application.targetFrameRate);
			Assert.Null(GameObject.FindObjectOfType(typeof(QualityThreshold)));
		}

		[Fact]
		public void TheToggleWrapsAfterVeryHighToAuto()
		{
			LoadMenu();
			Valtatro.Golf.GUI.Menu.MainMenu menu = Find<Valtatro.Golf.GUI.Menu.MenuViewModel>().Root.MainMenu;
			string names = menu.Quality;
			// Wrapping back to Auto restores the detected level Good rather than keeping Very
			// High.
			for (int i = 0; i < 6; i++)
			{
				menu.ToggleQuality();
				names += "," + menu.Quality;
			}
			Assert.Equal("Auto,Very Low,Low,Medium,High,Very High,Auto", names);
			Assert.Equal((int)Quality.Level.Good, QualitySettings.GetQualityLevel());
		}

		/// <summary>
		/// Rows are name,rating lines, and the thresholds are the lowest ratings of Fast, Simple,
		/// Good, Beautiful and Fantastic.
		/// </summary>
		private static AndroidDevice Detect(string model, string gpu, string devices, string gpus)
		{
			SystemInfo.deviceModel = model;
			SystemInfo.graphicsDeviceName = gpu;
			GameObject gameObject = new GameObject("Detector");
			AndroidDeviceDetector detector = gameObject.AddComponent<AndroidDeviceDetector>();
			detector.DeviceList = new TextAsset("devices", devices);
			detector.GPUList = new TextAsset("gpus", gpus);
			detector.FastThreshold = 100;
			detector.SimpleThreshold = 200;
			detector.GoodThreshold = 300;
			detector.BeautifulThreshold = 500;
			detector.FantasticThreshold = 650;
			return detector.Detect();
		}

		[Fact]
		public void AModelMatchWinsOverTheGpuAndDuplicateVendorsAreDropped()
		{
			// Once the repeated vendor word is dropped, the model matches the 600 row, which beats
			// the GPU's 700; 600 lies in 500..649, so the level is Beautiful.
			AndroidDevice device = Detect("samsung samsung GT-I9500", "Adreno (TM) 420", "HTC One (M7),550\nSamsung Galaxy S4 (GT-I9500),600\n", "Adreno (TM) 420,700\n");
			Assert.Equal("Samsung Galaxy S4 (GT-I9500)", device.Name);
			Assert.Equal(600, device.Rating);
			Assert.Equal(Quality.Level.Beautiful, device.Level);
		}

		[Fact]
		public void AnUnknownModelFallsBackToTheGpuWithinTheMatchThreshold()
		{
			// No model row matches, so a GPU name one character off the listed one supplies 700
			// under the device's own name; unrelated or empty GPU names give null.
			AndroidDevice device = Detect("Acme Phone 3000", "Adreno (TM) 320", "HTC One (M7),550\n", "Adreno (TM) 420,700\nMali-400 MP,250\n");
			Assert.Equal("Acme Phone 3000", device.Name);
			Assert.Equal(700, device.Rating);
			Assert.Equal(Quality.Level.Fantastic, device.Level);

			Assert.Null(Detect("Acme Phone 3000", "SuperGPU X", "HTC One (M7),550\n", "Adreno (TM) 420,700\n"));
			Assert.Null(Detect("Acme Phone 3000", "", "HTC One (M7),550\n", "Adreno (TM) 420,700\n"));
		}

		[Fact]
		public void RatingsMapToLevelsByThreshold()
		{
			// Each threshold is hit exactly and one below it: 99 is Fastest, 100 is Fast, and 649
			// is still Beautiful.
			string[] expected = { "Fastest", "Fast", "Simple", "Good", "Good", "Beautiful", "Fantastic" };
			int[] ratings = { 99, 100, 299, 300, 499, 649, 650 };
			for (int i = 0; i < ratings.Length; i++)
			{
				AndroidDevice device = Detect("Acme Phone 3000", "Tegra 3", "", "Tegra 3," + ratings[i] + "\n");
				Assert.Equal(expected[i], device.Level.ToString());
			}
		}

		[Fact]
		public void NoMatchRatesBeautifulAndAMalformedRowFallsBackToGood()
		{
			// A device matching nothing is rated Beautiful; the rebuilt menu then gets a device
			// row without a rating and falls back to Good.
			SystemInfo.deviceModel = "Acme Phone 3000";
			SystemInfo.graphicsDeviceName = "SuperGPU X";
			Engine.LoadScene("Menu");
			Assert.Equal((int)Quality.Level.Beautiful, QualitySettings.GetQualityLevel());

			Engine.Reset();
			Scenes.Install();
			Engine.SceneBuilder = delegate(string name)
			{
				Scenes.Build(name);
				Find<AndroidDeviceDetector>().DeviceList = new TextAsset("devices", "HTC One (M7)\n");
			};
			Engine.LoadScene("Menu");
			Assert.Equal((int)Quality.Level.Good, QualitySettings.GetQualityLevel());
		}

		[Fact]
		public void LevenshteinGivesPercentagesOfTheLongerString()
		{
			// Distances are edit counts as an integer percent of the longer string: 1 edit in 3
			// characters is 33, 2 in 4 is 50, and any string against an empty one is 100.
			Assert.Equal(33, Levenshtein.Distance("abc", "abd"));
			Assert.Equal(0, Levenshtein.Distance("tegra 3", "tegra 3"));
			Assert.Equal(50, Levenshtein.Distance("abcd", "ab"));
			Assert.Equal(100, Levenshtein.Distance("", "htc"));
			Assert.Equal(100, Levenshtein.Distance("htc", ""));
			Assert.Equal(0, Levenshtein.Distance("", ""));
		}
	}
}
