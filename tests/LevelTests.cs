/*
 * Drives whole levels through the HUD and level-complete view models. A level is loaded as the
 * level menu does, a run is started and finished through GameManager, and the screens' properties
 * and commands are read and called directly. Time moves on with Engine.Run, so countdown text,
 * tallies and music can be checked at set moments. Level mw-1 starts with 1:30 on the clock and
 * mw-2 with two minutes, and finishing mw-2 returns to the menu. Results are checked against
 * LevelManager's levels and the analytics checkpoints.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
	using Hud = Valtatro.Golf.GUI.HUD.Root;
	using Complete = Valtatro.Golf.GUI.LevelComplete.Root;

	public class LevelTests : GameTest
	{
		private static Hud OpenHud(string levelId)
		{
			LoadLevel(levelId);
			return Find<Valtatro.Golf.GUI.HUD.HudViewModel>().Root;
		}

		private static Complete CompleteScreen()
		{
			return Find<Valtatro.Golf.GUI.LevelComplete.LevelCompleteViewModel>().Root;
		}

		/// <summary>
		/// Builds one character per crystal, the first letter of its state's name, so "EEE" is
		/// three crystals all in the same state.
		/// </summary>
		private static string States(Hud hud)
		{
			string states = string.Empty;
			for (int i = 0; i < hud.CrystalList.Count; i++)
				states += ((CrystalState)hud.CrystalList.GetItem(i).State).ToString()[0];
			return states;
		}

		private static void EnterPickup()
		{
			// Sends the trigger message straight to the pickup with the player's collider, so no
			// physics step is needed.
			Find<TimePickup>().gameObject.SendMessage("OnTriggerEnter", PlayerController.Instance.GetComponent<Collider>());
		}

		[Fact]
		public void TheHudShowsTheRunAndPausesTheClock()
		{
			Hud hud = OpenHud("mw-1");
			Assert.True(hud.Visible);
			Assert.Equal("First Swing", hud.LevelName);
			Assert.Equal("1:30", hud.TMinusText);
			// The score is padded to four digits, with leading zeros in grey and the real digits
			// in white.
			Assert.Equal("[606060]000[FFFFFF]0", hud.ScoreFormatted);
			Assert.Equal("EEE", States(hud));

			GameManager.Instance.StartGame();
			// 5.1 seconds take the 1:30 clock to 1:25. The 3 seconds run while paused leave it
			// there.
			Engine.Run(5.1f);
			Assert.Equal("1:25", hud.TMinusText);
			hud.Pause();
			Assert.True(hud.Paused);
			Engine.Run(3);
			Assert.Equal("1:25", hud.TMinusText);
			hud.Resume();
			Engine.Run(1);
			Assert.Equal("1:24", hud.TMinusText);

			// Sets an old best of 2 crystals, with 1 already taken this run. The pickup adds 25 to
			// the score, shown as grey "00" and white "25".
			LevelManager.Instance.CurrentLevel.Crystals = 2;
			GameManager.Instance.Game.Crystals = 1;
			EnterPickup();
			Engine.Step();
			Assert.Equal("[606060]00[FFFFFF]25", hud.ScoreFormatted);
			Assert.Equal("AIE", States(hud));

			hud.Pause();
			// SuitMenu from the paused HUD must put the time scale back to 1 and, after two
			// frames, open the menu scene on the suit page.
			hud.SuitMenu();
			Engine.Step();
			Engine.Step();
			Assert.Equal(1f, Time.timeScale);
			Valtatro.Golf.GUI.Menu.Root menu = Find<Valtatro.Golf.GUI.Menu.MenuViewModel>().Root;
			Assert.Same(menu.SuitMenu, menu.SelectedMenu);
		}

		[Fact]
		public void HudTextRulesPadTheScoreAndWrapTheHour()
		{
			Hud hud = OpenHud("mw-1");
			// 12345 has five digits and needs no padding; 7 gets three grey zeros.
			hud.ScoreTweened = 12345;
			Assert.Equal("[FFFFFF]12345", hud.ScoreFormatted);
			hud.ScoreTweened = 7;
			Assert.Equal("[606060]000[FFFFFF]7", hud.ScoreFormatted);
			// 3725 seconds are 62 minutes and 5 seconds. The minutes wrap past the hour, so the
			// clock shows "2:05".
			hud.TMinusTweened = 3725;
			Assert.Equal("2:05", hud.TMinusText);

			hud.Menu();
			Engine.Step();
			Assert.Equal("Menu", Application.loadedLevelName);
		}

		[Fact]
		public void RemoveAdsInTheHudShowsLoadingUntilTheStoreAnswersAndAPaidAnswerHidesTheButtonForGood()
		{
			Hud hud = OpenHud("mw-1");
			// Loading is set at once and cleared on the next frame when the store answers. An
			// unpaid answer leaves the button showing.
			hud.RemoveAds();
			Assert.True(hud.RemoveAdsLoading);
			Engine.Step();
			Assert.False(hud.RemoveAdsLoading);
			Engine.Step();
			Assert.True(hud.RemoveAdsVisible);

			P31.Billing.SetPaid(true);
			hud.RemoveAds();
			Engine.Step();
			Engine.Step();
			Assert.False(hud.RemoveAdsVisible);

			// After a reset with the paid flag still set, neither the menu nor a freshly loaded
			// HUD shows the button, and pressing it in the menu starts no loading.
			Engine.Reset();
			LoadMenu();
			Valtatro.Golf.GUI.Menu.MainMenu menu = Find<Valtatro.Golf.GUI.Menu.MenuViewModel>().Root.MainMenu;
			Assert.False(menu.RemoveAdsVisible);
			menu.RemoveAds();
			Assert.False(menu.RemoveAdsLoading);
			Assert.False(OpenHud("mw-1").RemoveAdsVisible);
		}

		[Fact]
		public void CompletingALevelRecordsTheRunAndRunsTheTally()
		{
			LoadLevel("mw-1");
			LevelManager.Instance.CurrentLevel.Crystals = 1;
			GameManager.Instance.StartGame();
			// Ten seconds of play take 90 seconds left down to 80. The time score is 80 × 10 =
			// 800, and with the 25 pickup points the total is 825. The old record of 1 crystal is
			// raised to the 2 taken.
			Engine.Run(10);
			GameManager.Instance.Game.Crystals = 2;
			GameManager.Instance.LocalPlayer.AddToScore(ScoreType.TimePickup, 25);
			GameManager.Instance.CompleteGame();

			Complete screen = CompleteScreen();
			Assert.True(screen.Visible);
			Assert.Equal("First Swing", screen.LevelName);
			Assert.False(screen.CourseComplete);
			Assert.Equal(1, screen.OldCrystals);
			Assert.Equal(1, screen.TotalCrystals);
			Assert.Equal(80, screen.TMinus);
			Assert.Equal(800, screen.TMinusScore);
			Assert.True(screen.IsNewHighscore && screen.IsNewBestTMinus);
			Assert.Equal(2, LevelManager.Instance.CurrentLevel.Crystals);
			Assert.Equal(825, LevelManager.Instance.CurrentLevel.BestScore.Score);

			// The tally goes one crystal at a time. Only after the first has been shown does the
			// new-crystal display start, and the second crystal's state turns to 2.
			Assert.False(screen.DisplayNewCrystal);
			screen.CrystalList.GetItem(0).CrystalDisplayed();
			Assert.True(screen.DisplayNewCrystal);
			Assert.Equal(2, screen.CrystalList.GetItem(1).State);
			screen.CrystalList.GetItem(1).CrystalDisplayed();
			Assert.Equal(2, screen.TotalCrystals);
			// Flipping the tween flag on and then off is what marks the crystal display as
			// complete.
			screen.TotalCrystalsTweening = true;
			screen.TotalCrystalsTweening = false;
			Assert.True(screen.CrystalDisplayComplete);

			// Starting the time tally drains TMinus into the score at once, down to 0. Completing
			// it brings back the "1:20" text.
			screen.StartTMinusScore();
			Assert.Equal(0, screen.TMinus);
			Assert.Equal(825, screen.Score);
			screen.CompleteTMinusScore();
			Assert.Equal("1:20", screen.TMinusText);
			// The best-time banner shows first; the high-score banner only follows
			// NewBestTMinusFinished.
			Assert.True(screen.ShowNewBestTMinus && !screen.ShowNewHighscore && screen.ShowButtons);
			screen.NewBestTMinusFinished();
			Assert.True(screen.ShowNewHighscore && !screen.ShowNewBestTMinus);
			Assert.Contains("ask_level_end_Level1", AnalyticsService.Checkpoints);

			screen.Next();
			Assert.Contains("ask_level_end_next_Level1", AnalyticsService.Checkpoints);
			Engine.Step();
			Assert.Equal("Level2", Application.loadedLevelName);
		}

		[Fact]
		public void SkipJumpsToTheEndOnceAndLaterTallyCallsAreIgnored()
		{
			LoadLevel("mw-1");
			GameManager.Instance.StartGame();
			GameManager.Instance.Game.Crystals = 3;
			GameManager.Instance.CompleteGame();
			Complete screen = CompleteScreen();

			// With 3 crystals and no time spent, Skip shows the final state at once: all crystals,
			// and a score of 90 × 10 = 900.
			screen.Skip();
			Assert.True(screen.SkipToEnd && screen.ShowButtons && screen.CrystalDisplayComplete);
			Assert.Equal(3, screen.TotalCrystals);
			Assert.Equal(900, screen.Score);
			Assert.Equal(2, screen.CrystalList.GetItem(2).State);
			Assert.True(screen.CrystalList.GetItem(2).SkipToEnd);

			// A second Skip and every later tally call leave the totals, the score and the 90
			// seconds untouched.
			screen.Skip();
			screen.CrystalList.GetItem(0).CrystalDisplayed();
			screen.StartTMinusScore();
			screen.CompleteTMinusScore();
			Assert.Equal(3, screen.TotalCrystals);
			Assert.Equal(900, screen.Score);
			Assert.Equal(90, screen.TMinus);
		}

		[Fact]
		public void AWorseRunShowsNoBannerAndNoTimeLeftEndsTheTallyAtOnce()
		{
			LoadLevel("mw-1");
			GameManager.Instance.StartGame();
			GameManager.Instance.CompleteGame();
			// Retry reloads Level1 after two frames. The second run then loses 30 seconds, so the
			// first run beats it on both score and time.
			CompleteScreen().Retry();
			Engine.Step();
			Engine.Step();
			Assert.Equal("Level1", Application.loadedLevelName);

			GameManager.Instance.StartGame();
			Engine.Run(30);
			GameManager.Instance.CompleteGame();
			Complete screen = CompleteScreen();
			Assert.False(screen.IsNewHighscore || screen.IsNewBestTMinus);
			// With TMinus at 0, the time tally ends as soon as it starts, showing the buttons and
			// no banner.
			screen.TMinus = 0;
			screen.StartTMinusScore();
			Assert.True(screen.ShowButtons);
			Assert.False(screen.ShowNewHighscore || screen.ShowNewBestTMinus);
			// Both runs are kept in the level's score list.
			Assert.Equal(2, LevelManager.Instance.CurrentLevel.Scores.Count);
		}

		[Fact]
		public void TheLastLevelIsCourseCompleteAndNextGoesToTheMenu()
		{
			LoadLevel("mw-2");
			GameManager.Instance.StartGame();
			GameManager.Instance.CompleteGame();
			Complete screen = CompleteScreen();
			// mw-2 is the last level of its galaxy, so the screen reports the course complete and
			// Next loads the menu.
			Assert.True(screen.CourseComplete);
			screen.Next();
			Engine.Step();
			Assert.Equal("Menu", Application.loadedLevelName);
		}

		[Fact]
		public void ATimePickupAddsScoreAndTimeAndItsEffectFliesToTheTimerAndIsReused()
		{
			LoadLevel("mw-1");
			GameManager.Instance.StartGame();
			EnterPickup();
			// A pickup adds 25 points and 10 seconds of bonus time, and the pickup itself is gone.
			Assert.Equal(25, GameManager.Instance.LocalPlayer.Score);
			Assert.Equal(TimeSpan.FromSeconds(10), GameManager.Instance.Game.BonusTime);
			Assert.False(Find<TimePickup>() != null);

			TimeSpellEffect effect = Find<TimeSpellEffect>();
			TweenPosition tween = effect.GetComponent<TweenPosition>();
			Assert.Same(TimeSpellController.Instance.transform, effect.transform.parent);
			// The effect is reparented to the timer and tweens from x 600 down to (0,200,0).
			// Midway it lies between start and end, and after 0.6 s it is switched off.
			Assert.Equal(new Vector3(0, 200, 0), tween.to);
			Assert.Equal(600f, tween.from.x, 2);
			Assert.True(tween.from.y < 360f);
			Engine.Run(0.3f);
			Assert.InRange(effect.transform.localPosition.y, 201f, tween.from.y - 1f);
			Engine.Run(0.3f);
			Assert.False(effect.gameObject.activeInHierarchy);

			GameObject pickup = ((TimePickup)Resources.FindObjectsOfTypeAll(typeof(TimePickup))[0]).gameObject;
			// The inactive pickup is found with FindObjectsOfTypeAll and re-enabled. Entering it
			// again reuses the same effect, so only one clone exists, and the bonus time reaches
			// 20 seconds.
			pickup.SetActive(true);
			EnterPickup();
			Assert.True(effect.gameObject.activeInHierarchy);
			Assert.Single(Resources.FindObjectsOfTypeAll(typeof(TimeSpellEffect)), o => o != null && ((TimeSpellEffect)o).name.EndsWith("(Clone)"));
			Assert.Equal(TimeSpan.FromSeconds(20), GameManager.Instance.Game.BonusTime);
		}

		[Fact]
		public void TheMoonSuitAddsTwoSecondsToATimePickup()
		{
			Engine.LoadScene("Menu");
			// Unlocking andromeda first is what makes the moon suit wearable. Worn, it turns a
			// pickup's 10 seconds into 12.
			LevelManager.Instance.UnlockGalaxy("andromeda");
			LevelManager.Instance.WearSuit("suit-moon");
			LoadLevel("mw-1");
			EnterPickup();
			Assert.Equal(TimeSpan.FromSeconds(12), GameManager.Instance.Game.BonusTime);
		}

		private static AudioSource Music<T>() where T : LevelMusic
		{
			return Find<T>().audio;
		}

		[Fact]
		public void MusicFollowsTheIntroTheCompletionAndTheFailure()
		{
			LoadLevel("mw-1");
			Assert.True(Music<LevelIntroMusic>().isPlaying);
			Assert.False(Music<LevelCompleteMusic>().isPlaying || Music<LevelFailedMusic>().isPlaying);
			GameManager.Instance.StartGame();
			Assert.False(Music<LevelIntroMusic>().isPlaying);
			GameManager.Instance.CompleteGame();
			AudioSource complete = Music<LevelCompleteMusic>();
			Assert.True(complete.isPlaying);
			// Loading the next level stops the completion music.
			LevelManager.Instance.LoadLevel("mw-2");
			Assert.False(complete.isPlaying);

			Engine.Step();
			Engine.Step();
			GameManager.Instance.StartGame();
			// mw-2 runs out after 120 seconds: at 119 the failure music is silent, and 1.1 s later
			// it plays.
			Engine.Run(119);
			Assert.False(Music<LevelFailedMusic>().isPlaying);
			Engine.Run(1.1f);
			Assert.True(Music<LevelFailedMusic>().isPlaying);
			Assert.False(Music<LevelCompleteMusic>().isPlaying);
		}

		[Fact]
		public void TheShootMarkerStandsAboveThePlayerHidesWhileAimingAndReturnsRewound()
		{
			LoadLevel("mw-1");
			ShootTutorial tutorial = Find<ShootTutorial>();
			// The marker stands 6 units above the player at the origin, facing +z with y up.
			Assert.Equal(new Vector3(0, 6, 0), tutorial.transform.position);
			Assert.Equal(new Vector3(0, 0, 1), tutorial.transform.forward);
			Assert.Equal(new Vector3(0, 1, 0), tutorial.transform.up);

			GameManager.Instance.StartGame();
			Input.SetMouseButton(0, true);
			Engine.Step();
			Assert.False(tutorial.gameObject.activeInHierarchy);
			// The clip is moved to 4 s while hidden, so the assertions after release show that it
			// restarts from the beginning.
			tutorial.animation.time = 4;
			Input.SetMouseButton(0, false);
			Engine.Step();
			Assert.True(tutorial.gameObject.activeInHierarchy);
			Assert.True(tutorial.animation.isPlaying);
			Assert.True(tutorial.animation.time < 0.1f);

			// Once the game is complete, the marker stays hidden whatever the mouse does.
			GameManager.Instance.CompleteGame();
			Assert.False(tutorial.gameObject.activeInHierarchy);
			Input.SetMouseButton(0, true);
			Engine.Step();
			Input.SetMouseButton(0, false);
			Engine.Step();
			Assert.False(tutorial.gameObject.activeInHierarchy);
		}
	}
}
