using System;
using UnityEngine;

namespace Valtatro.Golf.GUI.HUD
{
	/// <summary>
	/// The level's HUD model: builds the HUD Root at Start with a slot per crystal of the level and
	/// keeps score, T-minus, crystals and the Remove ads button current each frame.
	/// </summary>
	public class HudViewModel : MonoBehaviour, IHudModel
	{
		public Root Root { get; private set; }

		void Start()
		{
			Root = new Root(this);
			Level level = LevelManager.Instance.CurrentLevel.Level;
			for (var i = 0; i < level.Crystals; i++)
			{
				Root.CrystalList.Add(new Crystal());
			}
			Root.LevelName = level.Name;
			Root.LevelNameVisible = true;
			Root.SuitButtonVisible = true;
			Root.Visible = true;
			Refresh();
			Root.UpdateScore();
			Root.UpdateTMinus();
		}

		void Update()
		{
			Refresh();
		}

		/// <summary>
		/// No tween runs here, so the tweened values follow their targets at once. Crystals are
		/// the ones held before this run, ActiveCrystals the ones picked up in it.
		/// </summary>
		private void Refresh()
		{
			Game game = GameManager.Instance.Game;
			Root.Score = GameManager.Instance.LocalPlayer.Score;
			Root.ScoreTweened = Root.Score;
			Root.TMinus = (int)Math.Ceiling(game.TMinus.TotalSeconds);
			Root.TMinusTweened = Root.TMinus;
			Root.Crystals = LevelManager.Instance.CurrentLevel.Crystals;
			Root.ActiveCrystals = game.Crystals;
			Root.UpdateCrystalStates();
			Root.RemoveAdsVisible = !SettingsManager.Instance.Settings.AdsRemoved;
		}

		public void Pause()
		{
			Time.timeScale = 0;
			Root.Paused = true;
		}

		public void Resume()
		{
			Time.timeScale = 1;
			Root.Paused = false;
		}

		public void SuitMenu()
		{
			LevelManager.SuitMenuRequested = true;
			Menu();
		}

		public void Menu()
		{
			Resume();
			LevelManager.Instance.LoadMenu();
		}

		public IapResponder RemoveAds()
		{
			return IapResponder.RemoveAds();
		}
	}
}
