/*
 * Builds both of the game's scenes in code, out of GameObjects and components, filling in the
 * fields a Unity scene file would hold. Install hands Build to Engine, which picks by name: "Menu"
 * gets the menu scene and any other name gets the single level scene, so every level's SceneName
 * loads the same objects. Both scenes start with AddManagers, which creates new managers along
 * with the galaxy, level and suit definitions. The menu scene then adds device-based quality
 * detection, while the level scene adds the planet, player, camera, HUD and effects.
 */
using System;
using System.IO;
using AndroidDeviceDetection;
using Quality;
using UnityEngine;
using Valtatro.Golf.GUI.AltaLor;
using Valtatro.Golf.GUI.HUD;
using Valtatro.Golf.GUI.LevelComplete;
using Valtatro.Golf.GUI.Menu;

namespace Example
{
	/// <summary>
	/// Builds the game's two scenes in code, with the values Unity's inspector would hold: the menu
	/// scene ("Menu") and the level scene, used for every level's scene name.
	/// </summary>
	public static class Scenes
	{
		public const string MenuScene = "Menu";

		/// <summary>
		/// Where ConfigManager reads the config.
		/// </summary>
		public static string ConfigUrl = "file://" + Path.Combine(DataFolder, "config.json");

		public static string DataFolder
		{
			// Data is resolved next to the running program's files, not in the working directory.
			get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
		}

		public static void Install()
		{
			Engine.SceneBuilder = Build;
		}

		/// <summary>
		/// Runs frames until the scene's config has been read, as a player would wait for the menu.
		/// </summary>
		public static void WaitForConfig()
		{
			// Load(false) reuses any request this ConfigManager has already made, and done is set
			// from its Complete handler. RunUntil runs frames until then, and one more Step
			// follows.
			bool done = false;
			ConfigManager.Instance.Load(false).Complete += delegate { done = true; };
			Engine.RunUntil(delegate { return done; }, 10);
			Engine.Step();
		}

		public static void Build(string name)
		{
			// The name is compared exactly; any other name, including every level's SceneName from
			// Level1 to Level4, builds the level scene.
			if (name == MenuScene)
				BuildMenu();
			else
				BuildLevel();
		}

		private static GameObject Make(string name, Transform parent)
		{
			GameObject gameObject = new GameObject(name);
			// A null parent leaves the object at the scene root.
			if (parent != null)
				gameObject.transform.parent = parent;
			return gameObject;
		}

		private static void AddManagers()
		{
			GameObject managers = Make("Managers", null);
			managers.AddComponent<SaveManager>();
			managers.AddComponent<SettingsManager>();
			// Url is copied from ConfigUrl now, when the scene is built; a later change to
			// ConfigUrl does not reach this manager.
			managers.AddComponent<ConfigManager>().Url = ConfigUrl;
			managers.AddComponent<AnalyticsManager>();

			GameObject levels = Make("Levels", null);
			// The explorer suit is unlocked by default and the moon suit locked, so a new player's
			// LevelManager.Awake picks the explorer as the suit worn. Each suit's object also
			// carries its badge.
			Suit explorer = AddSuit(levels, "suit-explorer", "Explorer", "The suit every golfer starts in.", SuitType.Default, false, "badge-explorer", "Explorer Badge");
			Suit moon = AddSuit(levels, "suit-moon", "Moon Suit", "Two more seconds from every time pickup.", SuitType.Moon, true, "badge-moon", "Moon Badge");
			LevelManager levelManager = levels.AddComponent<LevelManager>();
			levelManager.MenuSceneName = MenuScene;
			levelManager.Suits = new Suit[] { explorer, moon };
			// Milky Way is first and costs 0, so Awake unlocks it for a new player. Andromeda
			// costs 4 crystals and grants the moon suit through UnlockGalaxy. Milky Way's two
			// levels hold 3 + 3 = 6 crystals.
			levelManager.Galaxies = new Galaxy[]
			{
				AddGalaxy(levels, "milky-way", "Milky Way", 0, null,
					AddLevel(levels, "mw-1", "First Swing", "Level1", 3, 90),
					AddLevel(levels, "mw-2", "Crater Hop", "Level2", 3, 120)),
				AddGalaxy(levels, "andromeda", "Andromeda", 4, moon,
					AddLevel(levels, "an-1", "Moon Base", "Level3", 3, 120),
					AddLevel(levels, "an-2", "Dark Side", "Level4", 4, 150))
			};
		}

		private static Suit AddSuit(GameObject parent, string id, string name, string details, SuitType type, bool locked, string badgeId, string badgeName)
		{
			GameObject gameObject = Make(name, parent.transform);
			Badge badge = gameObject.AddComponent<Badge>();
			badge.Id = badgeId;
			badge.Name = badgeName;
			// The badge's Type holds the suit's SuitType as an int.
			badge.Type = (int)type;
			Suit suit = gameObject.AddComponent<Suit>();
			suit.Id = id;
			suit.Name = name;
			suit.Details = details;
			suit.Type = type;
			suit.DefaultLocked = locked;
			suit.Badge = badge;
			return suit;
		}

		private static Galaxy AddGalaxy(GameObject parent, string id, string name, int crystalsToUnlock, Suit suit, params Level[] levels)
		{
			Galaxy galaxy = Make(name, parent.transform).AddComponent<Galaxy>();
			galaxy.Id = id;
			galaxy.Name = name;
			galaxy.CrystalsToUnlock = crystalsToUnlock;
			galaxy.Suit = suit;
			galaxy.Levels = levels;
			return galaxy;
		}

		private static Level AddLevel(GameObject parent, string id, string name, string sceneName, int crystals, int timeLimit)
		{
			Level level = Make(name, parent.transform).AddComponent<Level>();
			level.Id = id;
			level.Name = name;
			level.SceneName = sceneName;
			level.Crystals = crystals;
			level.TimeLimit = timeLimit;
			return level;
		}

		private static void BuildMenu()
		{
			AddManagers();

			GameObject quality = Make("Quality", null);
			AndroidDeviceDetector detector = quality.AddComponent<AndroidDeviceDetector>();
			// Both lists are read from Data each time the menu scene is built; a missing file
			// makes File.ReadAllText throw and the build stop.
			detector.DeviceList = new TextAsset("devices", File.ReadAllText(Path.Combine(DataFolder, "devices.txt")));
			detector.GPUList = new TextAsset("gpus", File.ReadAllText(Path.Combine(DataFolder, "gpus.txt")));
			detector.FastThreshold = 100;
			detector.SimpleThreshold = 200;
			detector.GoodThreshold = 350;
			detector.BeautifulThreshold = 500;
			detector.FantasticThreshold = 650;
			quality.AddComponent<QualityManager>();

			Make("Review", null).AddComponent<ReviewManager>();

			GameObject ui = Make("MenuUI", null);
			// Both menu view models sit on one object, and Program finds each by type.
			ui.AddComponent<MenuViewModel>();
			ui.AddComponent<AltaLorViewModel>();
		}

		private static void BuildLevel()
		{
			AddManagers();

			GameObject quality = Make("Quality", null);
			quality.AddComponent<FramerateQuality>();
			quality.AddComponent<ShaderQuality>();
			QualityThreshold threshold = Make("Nebula Particles", null).AddComponent<QualityThreshold>();
			threshold.MinQuality = QualityThreshold.Level.Good;
			Make("Editor Copy", null).AddComponent<DisabledOnStart>();

			GameObject planet = Make("Planet", null);
			planet.AddComponent<PlanetSnapSurface>();
			GameObject scenery = Make("Scenery", planet.transform);
			// ExcludedLayers is a bit mask: 1 << 8 is bit 8 (256), matching the flag's layer 8 set
			// below. So the waving flag is left out, while Rocks, which keeps its default layer,
			// is not.
			scenery.AddComponent<StaticBatching>().ExcludedLayers = 1 << 8;
			Make("Rocks", scenery.transform).AddComponent<MeshRenderer>();
			GameObject flag = Make("Waving Flag", scenery.transform);
			flag.layer = 8;
			flag.AddComponent<MeshRenderer>();
			GameObject moon = Make("Moon", null);
			moon.transform.position = new Vector3(12, 3, 0);
			moon.AddComponent<PlanetBillboard>();

			GameObject launchpad = Make("Launchpad", null);
			launchpad.transform.position = new Vector3(0, 5, -2);
			GameObject player = Make("Player", null);
			player.transform.position = new Vector3(0, 5, 0);
			// The player gets a Collider so that it can be passed to a pickup's OnTriggerEnter.
			player.AddComponent<Collider>();
			player.AddComponent<PlayerController>();
			Make("Game", null).AddComponent<GameManager>().Launchpad = launchpad;

			GameObject camera = Make("Camera", null);
			camera.transform.position = new Vector3(0, 6, -20);
			camera.AddComponent<Camera>();
			camera.AddComponent<OrbitalCameraController>();
			camera.AddComponent<TakeScreenshot>();

			GameObject uiRoot = Make("UI Root", null);
			uiRoot.AddComponent<UIRoot>().pixelSizeAdjustment = 1.5f;
			GameObject timer = Make("TMinus", uiRoot.transform);
			timer.transform.localPosition = new Vector3(0, 200, 0);
			GameObject clock = Make("TMinus Animation", timer.transform);
			// The handler's Clock is the ParticleSystem on its own object.
			clock.AddComponent<TMinusAnimationEventHandler>().Clock = clock.AddComponent<ParticleSystem>();

			GameObject effect = Make("Time Spell Effect", null);
			// The effect object starts inactive.
			effect.SetActive(false);
			TweenPosition tweenPosition = effect.AddComponent<TweenPosition>();
			tweenPosition.duration = 0.5f;
			// The position tween names TweenFinished as the message to send when done; all three
			// tweens last 0.5.
			tweenPosition.callWhenFinished = "TweenFinished";
			effect.AddComponent<TweenAlpha>().duration = 0.5f;
			effect.AddComponent<TweenScale>().duration = 0.5f;
			effect.AddComponent<TimeSpellEffect>();
			TimeSpellController spell = Make("Time Spell", uiRoot.transform).AddComponent<TimeSpellController>();
			spell.Effect = effect;
			spell.TMinusTransform = timer.transform;

			GameObject pickup = Make("Time Pickup", null);
			pickup.transform.position = new Vector3(0, 5.5f, 3);
			// isTrigger makes contacts with the pickup arrive as trigger messages.
			pickup.AddComponent<Collider>().isTrigger = true;
			pickup.AddComponent<TimePickup>();
			GameObject crystal = Make("Crystal", null);
			crystal.AddComponent<Throbber>().MaxThrob = 1.2f;
			crystal.AddComponent<AudioSource>();
			RandomStartSound chime = crystal.AddComponent<RandomStartSound>();
			chime.Sounds = new AudioClip[] { new AudioClip("chime-1"), new AudioClip("chime-2") };

			Make("Intro Music", null).AddComponent<AudioSource>().gameObject.AddComponent<LevelIntroMusic>();
			Make("Complete Music", null).AddComponent<AudioSource>().gameObject.AddComponent<LevelCompleteMusic>();
			Make("Failed Music", null).AddComponent<AudioSource>().gameObject.AddComponent<LevelFailedMusic>();

			GameObject tutorial = Make("Shoot Tutorial", null);
			tutorial.AddComponent<Animation>();
			tutorial.AddComponent<ShootTutorial>();

			GameObject ui = Make("LevelUI", null);
			// The HUD and level-complete view models share one object, and Program finds each by
			// type.
			ui.AddComponent<HudViewModel>();
			ui.AddComponent<LevelCompleteViewModel>();
		}
	}
}
