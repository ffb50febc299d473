/*
 * Builds the level-complete Root at Start and subscribes to GameManager.Completed, so GameManager
 * must exist by then. On completion it reads the old best scores and crystal counts before adding
 * the new LevelScore, saves through LevelManager, and fills the Root so the screen can compare the
 * run with the old results. Its buttons leave the scene through LevelManager: the next level, the
 * menu, or the same level again.
 */
using System;
using UnityEngine;

namespace Valtatro.Golf.GUI.LevelComplete
{
	/// <summary>
	/// The level-complete screen's model: when the level is completed it records the run in the
	/// player's progress, fills the screen and starts its tally.
	/// </summary>
	public class LevelCompleteViewModel : MonoBehaviour, ILevelCompleteModel
	{
		/// <summary>
		/// Score for each second of T-minus left.
		/// </summary>
		public int TMinusPointsPerSecond = 10;

		public Root Root { get; private set; }

		void Start()
		{
			Root = new Root(this);
			GameManager.Instance.Completed += OnLevelCompleted;
		}

		private void OnLevelCompleted(object sender, EventArgs e)
		{
			LevelManager levelManager = LevelManager.Instance;
			PlayerLevel playerLevel = levelManager.CurrentLevel;
			Game game = GameManager.Instance.Game;
			int playerScore = GameManager.Instance.LocalPlayer.Score;

			// Read before Scores.Add below, since the new score may become the best.
			LevelScore oldBest = playerLevel.BestScore;
			LevelScore oldBestTMinus = playerLevel.BestTMinus;
			int oldCrystals = playerLevel.Crystals;
			int oldTotalCrystals = levelManager.Crystals;

			LevelScore levelScore = new LevelScore();
			// Truncates, so 12.9 seconds left counts as 12, while the HUD rounds up and shows 13.
			levelScore.TMinus = (int)game.TMinus.TotalSeconds;
			// Example: a score of 300 with 12 seconds left at 10 points per second gives 420.
			levelScore.Score = playerScore + levelScore.TMinus * TMinusPointsPerSecond;
			levelScore.PlayTimeMs = (int)game.PlayTime.TotalMilliseconds;
			playerLevel.Scores.Add(levelScore);
			// Keeps the best crystal count across runs: 2 held before and 1 picked now stays 2.
			playerLevel.Crystals = Math.Max(oldCrystals, game.Crystals);
			levelManager.Save();

			Root.LevelName = playerLevel.Level.Name;
			Root.CourseComplete = levelManager.CurrentGalaxy.IsLastLevel(playerLevel);
			Root.OldCrystals = oldCrystals;
			Root.TotalCrystals = oldTotalCrystals;
			Root.Crystals = game.Crystals;
			for (var i = 0; i < game.Crystals; i++)
			{
				Crystal crystal = new Crystal();
				crystal.RootContext = Root;
				// Slots below oldCrystals were held before and get state 1, the rest get 0; 3
				// picked with 1 held gives 1, 0, 0.
				crystal.State = i < oldCrystals ? 1 : 0;
				Root.CrystalList.Add(crystal);
			}
			Root.TMinus = levelScore.TMinus;
			Root.TMinusTweened = levelScore.TMinus;
			Root.TMinusScore = levelScore.TMinus * TMinusPointsPerSecond;
			Root.Score = playerScore;
			Root.ScoreTweened = playerScore;
			Root.IsNewHighscore = oldBest == null || levelScore.Score > oldBest.Score;
			// Zero seconds left never counts as a best T-minus.
			Root.IsNewBestTMinus = levelScore.TMinus > 0 && (oldBestTMinus == null || levelScore.TMinus > oldBestTMinus.TMinus);
			Root.Visible = true;
			Root.UpdateCrystalDisplay();
		}

		/// <summary>
		/// The galaxy's next level, or the menu after its last.
		/// </summary>
		public void LoadNextLevel()
		{
			LevelManager levelManager = LevelManager.Instance;
			PlayerGalaxy galaxy = levelManager.CurrentGalaxy;
			PlayerLevel level = levelManager.CurrentLevel;
			if (galaxy.IsLastLevel(level))
			{
				levelManager.LoadMenu();
				return;
			}
			// Not the last level, so it has a successor in PlayerLevels.
			levelManager.LoadLevel(galaxy.PlayerLevels[galaxy.PlayerLevels.IndexOf(level) + 1].LevelId);
		}

		public void Menu()
		{
			LevelManager.Instance.LoadMenu();
		}

		public void Retry()
		{
			LevelManager.Instance.LoadLevel(LevelManager.Instance.CurrentLevelId);
		}
	}
}
