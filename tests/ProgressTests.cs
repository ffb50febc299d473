/*
 * Checks that player progress survives reloads, and how PlayerLevel and PlayerGalaxy derive bests
 * and totals from their lists of LevelScore runs. Some tests play through LevelManager and reload
 * the menu after Engine.Reset; others build the objects by hand.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ProgressTests : GameTest
	{
		[Fact]
		public void ARunIsSavedAndReadBackAfterARestart()
		{
			LoadLevel("mw-2");
			GameManager.Instance.StartGame();
			Engine.Run(10);
			GameManager.Instance.Game.Crystals = 2;
			GameManager.Instance.CompleteGame();

			// Engine.Reset acts as a restart, and the menu then reads the run back from the saved
			// keys.
			Engine.Reset();
			Engine.LoadScene("Menu");
			PlayerLevel level = LevelManager.Instance.GetPlayerLevel("mw-2");
			Assert.Equal(2, level.Crystals);
			LevelScore run = Assert.Single(level.Scores);
			// mw-2 starts with 120 seconds, so 10 seconds of play leave 110, scored 110 × 10 =
			// 1100. Play time may be off by 100 ms either side.
			Assert.Equal(110, run.TMinus);
			Assert.InRange(run.PlayTimeMs, 9900, 10100);
			Assert.Equal(run.TMinus * 10, run.Score);
			Assert.Equal("mw-2", LevelManager.Instance.CurrentLevelId);
			Assert.Equal(2, LevelManager.Instance.Crystals);
			Assert.True(LevelManager.Instance.GetPlayerGalaxy("milky-way").Unlocked);
			Assert.False(LevelManager.Instance.GetPlayerGalaxy("andromeda").Unlocked);
		}

		[Fact]
		public void AnOlderSaveWithoutSomeKeysStillLoads()
		{
			// The saved JSON leaves out scores, crystals, flags and whole level lists. Each
			// missing key loads as an empty list or false.
			PlayerPrefs.SetString(LevelManager.SaveKey, "{\"Galaxies\":[{\"GalaxyId\":\"milky-way\",\"Unlocked\":true,\"Levels\":[{\"LevelId\":\"mw-1\"},{\"LevelId\":\"mw-2\",\"Crystals\":2}]},{\"GalaxyId\":\"andromeda\"}],\"Suits\":[{\"SuitId\":\"suit-moon\"}],\"CurrentGalaxyId\":\"milky-way\",\"CurrentLevelId\":\"mw-2\",\"SuitId\":\"suit-explorer\"}");
			Engine.LoadScene("Menu");
			LevelManager levels = LevelManager.Instance;
			Assert.Equal("mw-2", levels.CurrentLevelId);
			Assert.Equal(2, levels.GetPlayerLevel("mw-2").Crystals);
			Assert.Empty(levels.GetPlayerLevel("mw-1").Scores);
			Assert.False(levels.GetPlayerGalaxy("andromeda").Unlocked);
			Assert.Empty(levels.GetPlayerGalaxy("andromeda").PlayerLevels);
			Assert.False(levels.GetPlayerSuit("suit-moon").Unlocked);
		}

		[Fact]
		public void ANewPlayerHasTheFirstGalaxyAndTheUnlockedSuits()
		{
			Engine.LoadScene("Menu");
			LevelManager levels = LevelManager.Instance;
			Assert.Equal("milky-way", levels.CurrentGalaxyId);
			Assert.Equal("mw-1", levels.CurrentLevelId);
			Assert.Equal("suit-explorer", levels.Suit.Id);
			Assert.False(levels.GetPlayerSuit("suit-moon").Unlocked);

			// The moon suit is still locked, so wearing it keeps the explorer suit.
			levels.WearSuit("suit-moon");
			Assert.Equal("suit-explorer", levels.SuitId);
		}

		private static LevelScore Run(int score, int tMinus)
		{
			LevelScore run = new LevelScore();
			run.Score = score;
			run.TMinus = tMinus;
			return run;
		}

		[Fact]
		public void BestScoreRanksScoreThenTMinusAndKeepsTheEarlierOnATie()
		{
			PlayerLevel level = new PlayerLevel();
			level.Scores = new List<LevelScore>();
			Assert.Null(level.BestScore);
			Assert.Null(level.BestTMinus);

			LevelScore first = Run(300, 20);
			LevelScore tie = Run(300, 20);
			LevelScore moreTime = Run(300, 40);
			level.Scores.AddRange(new LevelScore[] { Run(100, 90), first, tie });
			// 300 beats 100, and 300 with 40 seconds left beats 300 with 20. Of two equal runs,
			// the earlier is kept. The best time is the 90 from the lowest-scoring run.
			Assert.Same(first, level.BestScore);
			Assert.Equal(90, level.BestTMinus.TMinus);

			level.Scores.Add(moreTime);
			Assert.Same(moreTime, level.BestScore);
		}

		[Fact]
		public void BestTMinusIgnoresRunsWithNoTimeLeft()
		{
			PlayerLevel level = new PlayerLevel();
			// Runs with 0 or -3 seconds left never count as best time, yet they still count for
			// best score.
			level.Scores = new List<LevelScore>(new LevelScore[] { Run(500, 0), Run(400, -3) });
			Assert.Null(level.BestTMinus);
			Assert.Equal(500, level.BestScore.Score);
		}

		[Fact]
		public void GalaxyScoreSumsOnlyFinishedLevels()
		{
			Engine.LoadScene("Menu");
			PlayerGalaxy galaxy = LevelManager.Instance.GetPlayerGalaxy("milky-way");
			galaxy.PlayerLevels[0].Crystals = 2;
			galaxy.PlayerLevels[0].Scores.Add(Run(100, 10));
			galaxy.PlayerLevels[0].Scores.Add(Run(250, 5));
			galaxy.PlayerLevels[0].Scores[0].PlayTimeMs = 4000;
			galaxy.PlayerLevels[0].Scores[1].PlayTimeMs = 3500;
			galaxy.PlayerLevels[1].Crystals = 3;

			// Only the first level has runs, so it alone counts: its best score of 250 and its 2
			// crystals. Play time is 4000 + 3500 = 7500 ms, which comes out as 7 whole seconds.
			// The second level's 3 crystals are left out.
			GalaxyScore score = galaxy.Score;
			Assert.Equal("milky-way", score.GalaxyId);
			Assert.Equal(250, score.Score);
			Assert.Equal(2, score.Crystals);
			Assert.Equal(7, score.PlayTimeSec);
		}

		[Fact]
		public void OnlyTheLastLevelOfAListIsLast()
		{
			PlayerGalaxy galaxy = new PlayerGalaxy();
			galaxy.PlayerLevels = new List<PlayerLevel>();
			PlayerLevel stray = new PlayerLevel();
			// A level that is not in the list is never last, even when the list is empty.
			Assert.False(galaxy.IsLastLevel(stray));

			PlayerLevel first = new PlayerLevel();
			PlayerLevel last = new PlayerLevel();
			galaxy.PlayerLevels.Add(first);
			galaxy.PlayerLevels.Add(last);
			Assert.False(galaxy.IsLastLevel(first));
			Assert.True(galaxy.IsLastLevel(last));
			Assert.False(galaxy.IsLastLevel(stray));
		}
	}
}
