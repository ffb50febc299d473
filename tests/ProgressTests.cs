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

			Engine.Reset();
			Engine.LoadScene("Menu");
			PlayerLevel level = LevelManager.Instance.GetPlayerLevel("mw-2");
			Assert.Equal(2, level.Crystals);
			Assert.Single(level.Scores);
			Assert.Equal("mw-2", LevelManager.Instance.CurrentLevelId);
			Assert.Equal(2, LevelManager.Instance.Crystals);
			Assert.True(LevelManager.Instance.GetPlayerGalaxy("milky-way").Unlocked);
			Assert.False(LevelManager.Instance.GetPlayerGalaxy("andromeda").Unlocked);
		}
	}
}
