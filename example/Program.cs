/*
 * Drives the game from a console Main, walking its screens the way a player would. It writes a
 * copy of the config whose altalor Url points at the AltaLorServer started here, installs Scenes
 * as the scene builder, and loads the menu. From there it opens the galaxy and level menus, plays
 * one level, returns to the menu, logs in, redeems a badge if one is offered, and tries to remove
 * ads. Between commands it runs engine frames so the game code can react, and it reads each screen
 * through the view model it finds by type in the current scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;



using Valtatro.Golf.GUI.Menu;

namespace Example
{
	/// <summary>
	/// Does Unity's part: starts the AltaLor stand-in, points the config at it, loads the menu
	/// scene, runs frames and prints what the screens hold while it plays a level as a player
	/// would.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			Debug.Echo = false;
			PlayerPrefs.FilePath = Path.GetFullPath("playerprefs.json");
			// These device values are set before any scene is built, so every component that reads
			// SystemInfo while a scene loads sees them.
			SystemInfo.deviceModel = "samsung GT-I9300";
			SystemInfo.graphicsDeviceName = "Mali-400 MP";

			Dictionary<string, string> accounts = new Dictionary<string, string>();
			accounts["pilot@example.com"] = "orbit42";
			// The server is given one account and two strings equal to the badge ids that
			// Scenes.AddSuit sets; it is disposed only when the whole session below has ended.
			using (AltaLorServer server = new AltaLorServer(accounts, new string[] { "badge-explorer", "badge-moon" }))
			{
				// The shipped config is copied with only altalor.Url replaced. ConfigUrl must
				// change before Install and the first LoadScene, because AddManagers copies
				// ConfigUrl into ConfigManager.Url each time a scene is built.
				JsonData config = JsonMapper.ToObject(File.ReadAllText(Path.Combine(Scenes.DataFolder, "config.json")));
				config["altalor"]["Url"] = server.Url;
				string configPath = Path.Combine(Path.GetTempPath(), "example-config.json");
				File.WriteAllText(configPath, config.ToJson());
				Scenes.ConfigUrl = "file://" + configPath;

				// Install must come before LoadScene so that Engine builds scenes through
				// Scenes.Build.
				Scenes.Install();
				Engine.LoadScene(Scenes.MenuScene);
				Scenes.WaitForConfig();
				Root root = Menu().Root;
				PrintMainMenu(root);

				Console.WriteLine("> Play");
				root.MainMenu.Play();
				Engine.Run(2.5f);
				foreach (Valtatro.Golf.GUI.Menu.Galaxy galaxy in Each(root.GalaxyMenu.Galaxies))
					Console.WriteLine("  galaxy {0}: {1}{2}, crystals {3}/{4}, score {5}, unlock at {6}", galaxy.Name, galaxy.Locked ? "locked" : "open", galaxy.Selected ? ", selected" : "", galaxy.Crystals, galaxy.CrystalsPossible, galaxy.Score, galaxy.CrystalsToUnlock);

				Console.WriteLine("> Play");
				root.GalaxyMenu.Play();
				Engine.Run(1.5f);
				foreach (Valtatro.Golf.GUI.Menu.Level level in Each(root.LevelMenu.Levels))
					Console.WriteLine("  level {0}{1}: crystals {2}, best {3}, best T-minus {4}", level.Name, level.Selected ? " (selected)" : "", level.Crystals, level.HasScore ? level.Score.ToString() : "-", level.TMinusText == "" ? "-" : level.TMinusText);

				Console.WriteLine("> Play");
				root.LevelMenu.Play();
				// PlayLevel expects the level scene to be current: it prints
				// Application.loadedLevelName and finds the HUD by type.
				Engine.Run(0.5f);
				PlayLevel();

				// The menu scene has been built anew, with a new ConfigManager and a new
				// MenuViewModel, so the config is awaited again and Root is looked up again.
				Scenes.WaitForConfig();
				root = Menu().Root;
				PrintMainMenu(root);

				Console.WriteLine("> Account: log in as pilot@example.com");
				// The account view model sits on the same MenuUI object as the menu one and is
				// also found by type.
				Valtatro.Golf.GUI.AltaLor.Root account = ((Valtatro.Golf.GUI.AltaLor.AltaLorViewModel)UnityEngine.Object.FindObjectOfType(typeof(Valtatro.Golf.GUI.AltaLor.AltaLorViewModel))).Root;
				account.AccountButton.Open();
				account.LoginDialog.Email = "pilot@example.com";
				account.LoginDialog.Password = "orbit42";
				account.LoginDialog.Login();
				Engine.RunUntil(delegate { return !account.LoginDialog.Loading; }, 10);
				Console.WriteLine("  signed in: {0}, user {1}, error '{2}'", AltaLorSession.Instance.LoggedIn, AltaLorSession.Instance.User == null ? "-" : AltaLorSession.Instance.User.Email, account.LoginDialog.ErrorMessage);
				// The badge step runs only when login left the account on its redeem dialog;
				// otherwise no badge is redeemed.
				if (account.SelectedDialog == account.RedeemDialog)
				{
					Valtatro.Golf.GUI.AltaLor.Badge badge = account.RedeemDialog.Badges.GetItem(0);
					Console.WriteLine("> Redeem {0}", badge.Name);
					badge.Redeem();
					Engine.RunUntil(delegate { return !badge.Loading; }, 10);
					Console.WriteLine("  redeemed: {0}, error '{1}'", badge.Redeemed, badge.ErrorMessage);
				}

				Console.WriteLine("> Remove ads");
				root.MainMenu.RemoveAds();
				// The loading flag is printed once right after the request and again after two
				// frames, by which time the store has answered.
				Console.WriteLine("  loading: {0}", root.MainMenu.RemoveAdsLoading);
				Engine.Step();
				Engine.Step();
				Console.WriteLine("  loading: {0} (the store answered: not purchased), Remove ads offered: {1}", root.MainMenu.RemoveAdsLoading, root.MainMenu.RemoveAdsVisible);
			}
		}

		private static MenuViewModel Menu()
		{
			return (MenuViewModel)UnityEngine.Object.FindObjectOfType(typeof(MenuViewModel));
		}

		private static void PrintMainMenu(Root root)
		{
			Console.WriteLine("Main menu ({0})", Application.loadedLevelName);
			Console.WriteLine("  quality: {0} (engine level {1})", root.MainMenu.Quality, QualitySettings.GetQualityLevel());
			Console.WriteLine("  crystals: {0}", root.Crystals);
			Console.WriteLine("  suit worn: {0}", LevelManager.Instance.Suit.Name);
			// The device-call log is emptied after printing, so each main-menu print lists only
			// the calls made since the previous one.
			foreach (string call in EtceteraAndroid.Calls)
				Console.WriteLine("  device: {0}", call);
			EtceteraAndroid.Calls.Clear();
		}

		private static void PlayLevel()
		{
			Console.WriteLine("Level scene {0}: {1}", Application.loadedLevelName, LevelManager.Instance.CurrentLevel.Level.Name);
			Engine.Step();
			Valtatro.Golf.GUI.HUD.Root hud = ((Valtatro.Golf.GUI.HUD.HudViewModel)UnityEngine.Object.FindObjectOfType(typeof(Valtatro.Golf.GUI.HUD.HudViewModel))).Root;
			GameManager game = GameManager.Instance;
			// StartGame sets Game.Running, so GameManager.Update adds frame time to PlayTime.
			// T-minus is TimeLimit + BonusTime - PlayTime; for example, a 90-second level with no
			// bonus shows 87 if Run(3) advances three seconds.
			game.StartGame();
			Engine.Run(3);
			Console.WriteLine("  HUD: T-minus {0}, score {1}, crystals {2}", hud.TMinusText, hud.ScoreFormatted, CrystalStates(hud));

			Console.WriteLine("> the ball flies through the time pickup and picks up two crystals");
			((TimePickup)UnityEngine.Object.FindObjectOfType(typeof(TimePickup))).gameObject.SendMessage("OnTriggerEnter", PlayerController.Instance.GetComponent<Collider>());
			game.Game.Crystals += 2;
			Engine.Step();
			Console.WriteLine("  HUD: T-minus {0}, score {1}, crystals {2}", hud.TMinusText, hud.ScoreFormatted, CrystalStates(hud));

			Console.WriteLine("> the ball reaches the goal");
			// CompleteGame does nothing if the run has already stopped, for example after T-minus
			// reached zero and Failed was raised.
			game.CompleteGame();
			Valtatro.Golf.GUI.LevelComplete.Root complete = ((Valtatro.Golf.GUI.LevelComplete.LevelCompleteViewModel)UnityEngine.Object.FindObjectOfType(typeof(Valtatro.Golf.GUI.LevelComplete.LevelCompleteViewModel))).Root;
			complete.Skip();
			Console.WriteLine("  Level complete: {0}, crystals {1} (total {2}), T-minus {3}, score {4}{5}{6}", complete.LevelName, complete.Crystals, complete.TotalCrystals, complete.TMinusText, complete.Score, complete.ShowNewHighscore ? ", new highscore" : "", complete.ShowNewBestTMinus ? ", new best T-minus" : "");
			Console.WriteLine("> Menu");
			complete.Menu();
			Engine.Step();
		}

		private static string CrystalStates(Valtatro.Golf.GUI.HUD.Root hud)
		{
			string states = string.Empty;
			foreach (Valtatro.Golf.GUI.HUD.Crystal crystal in Each(hud.CrystalList))
				states += ((CrystalState)crystal.State).ToString()[0];
			return states;
		}

		private static IEnumerable<T> Each<T>(EZData.Collection<T> collection) where T : class
		{
			// Count is read on every pass and items are fetched lazily, so the collection is read
			// as it stands while the loop runs.
			for (int i = 0; i < collection.Count; i++)
				yield return collection.GetItem(i);
		}
	}
}
