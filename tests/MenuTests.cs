/*
 * Walks the menu scene's view-model tree by calling commands and letting time pass: Root, with its
 * main, galaxy, level, suit, settings and loading menus. Root.SelectedMenu names the menu being
 * shown. Moving between menus starts a timed transition, and commands given while one runs are
 * queued or dropped, so tests wait with Engine.Run before the next command. Unlock tests first
 * write player progress through LevelManager and save it, then reload the menu so the screens read
 * it back.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	using Valtatro.Golf.GUI.Menu;

	public class MenuTests : GameTest
	{
		private static Root OpenMenu()
		{
			LoadMenu();
			return Find<MenuViewModel>().Root;
		}

		[Fact]
		public void PlayGoesFromTheMainMenuThroughGalaxiesAndLevelsIntoTheLevel()
		{
			Root root = OpenMenu();
			Assert.Same(root.MainMenu, root.SelectedMenu);
			Assert.True(root.MainMenu.Visible && root.MainMenu.TransitionComplete);

			// Play switches SelectedMenu to the galaxy menu at once and hides the main menu while
			// the transition runs. The first galaxy starts selected.
			root.MainMenu.Play();
			Assert.Same(root.GalaxyMenu, root.SelectedMenu);
			Assert.True(root.TransitionActive);
			Assert.False(root.MainMenu.Visible);
			Assert.Equal(2, root.GalaxyMenu.Galaxies.Count);
			Assert.True(root.GalaxyMenu.Galaxies.GetItem(0).Selected);
			Assert.True(root.GalaxyMenu.Galaxies.GetItem(0).TitleTransitionOnSelected);

			// SelectedMenu stays on the galaxy menu until 1.2 s later. Then the level menu takes
			// over with the first level picked.
			root.GalaxyMenu.Play();
			Assert.Same(root.GalaxyMenu, root.SelectedMenu);
			Engine.Run(1.2f);
			Assert.Same(root.LevelMenu, root.SelectedMenu);
			Assert.True(root.LevelMenu.LevelsVisible);
			Assert.Equal("First Swing", root.LevelMenu.Levels.SelectedItem.Name);

			Engine.Run(1.1f);
			root.LevelMenu.Back();
			Assert.Same(root.GalaxyMenu, root.SelectedMenu);
			Assert.False(root.LevelMenu.LevelsVisible);
			Engine.Run(0.6f);
			root.GalaxyMenu.Play();
			Engine.Run(1.1f);
			// Picking the second level and pressing Play goes through the loading menu. Level2
			// loads on the next frame and the current level becomes mw-2.
			root.LevelMenu.Levels.GetItem(1).Select();
			root.LevelMenu.Play();
			Assert.Same(root.LoadingMenu, root.SelectedMenu);
			Engine.Step();
			Assert.Equal("Level2", Application.loadedLevelName);
			Assert.Equal("mw-2", LevelManager.Instance.CurrentLevelId);
		}

		[Fact]
		public void BackAndThePanelsReturnWhereTheyWereOpened()
		{
			Root root = OpenMenu();
			// ToggleSettings flips ShowSettings but leaves the panel visible; only HideSettings
			// clears SettingsVisible.
			root.MainMenu.ToggleSettings();
			Assert.True(root.MainMenu.ShowSettings && root.MainMenu.SettingsVisible);
			root.MainMenu.ToggleSettings();
			Assert.False(root.MainMenu.ShowSettings);
			Assert.True(root.MainMenu.SettingsVisible);
			root.MainMenu.HideSettings();
			Assert.False(root.MainMenu.SettingsVisible);

			root.MainMenu.Settings();
			Assert.Same(root.SettingsMenu, root.SelectedMenu);
			Engine.Run(1.1f);
			root.SettingsMenu.Back();
			Assert.Same(root.MainMenu, root.SelectedMenu);
			Engine.Run(2.1f);

			root.MainMenu.Play();
			Engine.Run(1.1f);
			root.GalaxyMenu.Back();
			Assert.Same(root.MainMenu, root.SelectedMenu);
		}

		[Fact]
		public void ASecondCommandDuringATransitionIsDroppedAndTheMainMenuIgnoresPlay()
		{
			Root root = OpenMenu();
			root.MainMenu.Play();
			// The galaxy Play is queued during the main-to-galaxy transition, and the Back after
			// it is refused with the logged message.
			root.GalaxyMenu.Play();
			root.GalaxyMenu.Back();
			Assert.Contains("log: Command already queued.", Debug.Messages);
			Engine.Run(1.2f);
			Assert.Same(root.LevelMenu, root.SelectedMenu);

			Engine.Run(1.1f);
			root.LevelMenu.Back();
			// The second level Back is issued mid-transition. The galaxy Back queued after it
			// wins, and the main menu's Play given right after is ignored, so after 3 s the main
			// menu is selected.
			root.LevelMenu.Back();
			Engine.Run(0.1f);
			root.GalaxyMenu.Back();
			root.MainMenu.Play();
			Engine.Run(3);
			Assert.Same(root.MainMenu, root.SelectedMenu);
		}

		[Fact]
		public void ATransitionCutShortByTheNextMenuStillEnds()
		{
			Root root = OpenMenu();
			root.MainMenu.Play();
			Engine.Run(2.1f);
			root.GalaxyMenu.Play();
			Engine.Run(1.1f);
			root.LevelMenu.Back();
			// 0.55 s is short of the 1 s level-to-galaxy transition, so the galaxy Back cuts it
			// short. The transition flags must still all end up cleared.
			Engine.Run(0.55f);
			root.GalaxyMenu.Back();
			Engine.Run(2.1f);
			Assert.False(root.LevelMenu.TransitionOff || root.LevelMenu.GalaxyTransitionOff);
			Assert.False(root.GalaxyMenu.LevelTransitionOn);

			root.MainMenu.Play();
			Engine.Run(2.1f);
			Assert.False(root.GalaxyMenu.LevelTransitionOn);
		}

		[Fact]
		public void SelectionMarksOneGalaxyAndTheFirstGalaxyIsAlwaysReady()
		{
			Root root = OpenMenu();
			root.MainMenu.Play();
			Galaxy first = root.GalaxyMenu.Galaxies.GetItem(0);
			Galaxy second = root.GalaxyMenu.Galaxies.GetItem(1);
			// Both galaxies are ready to unlock. With no crystals, though, the second cannot be
			// unlocked, so Unlock leaves it locked and shows no unlocked panel.
			Assert.True(first.ReadyToUnlock);
			Assert.True(second.ReadyToUnlock);
			Assert.False(second.CanUnlock);

			second.Select();
			Assert.True(second.Selected);
			Assert.False(first.Selected);
			// Selecting a galaxy also moves the current galaxy and level to that galaxy's first
			// level, an-1.
			Assert.Equal("andromeda", LevelManager.Instance.CurrentGalaxyId);
			Assert.Equal("an-1", LevelManager.Instance.CurrentLevelId);

			second.Unlock();
			Assert.True(second.Locked);
			Assert.False(LevelManager.Instance.GetPlayerGalaxy("andromeda").Unlocked);
			Assert.False(root.GalaxyMenu.Unlocked.Visible);
		}

		[Fact]
		public void TransitionTimesDependOnTheMenus()
		{
			Root root = OpenMenu();
			// Main to galaxy takes 2 s and main to suit takes 1 s. Leaving for the loading menu
			// takes no time.
			Assert.Equal(2f, root.MainMenu.GetTransitionDuration(root.GalaxyMenu));
			Assert.Equal(1f, root.MainMenu.GetTransitionDuration(root.SuitMenu));
			Assert.Equal(2f, root.MainMenu.GetTransitionCompleteDelay(root.GalaxyMenu));
			Assert.Equal(1f, root.GalaxyMenu.GetTransitionDuration(root.LevelMenu));
			Assert.Equal(0.5f, root.GalaxyMenu.GetTransitionCompleteDelay(root.LevelMenu));
			Assert.Equal(1f, root.GalaxyMenu.GetTransitionCompleteDelay(root.MainMenu));
			Assert.Equal(0f, root.LevelMenu.GetTransitionDuration(root.LoadingMenu));
			Assert.Equal(1f, root.LevelMenu.GetTransitionDuration(root.GalaxyMenu));
		}

		[Fact]
		public void EnoughCrystalsUnlockAGalaxyAndItsSuitIsShownEquippedAndListed()
		{
			Engine.LoadScene("Menu");
			LevelManager.Instance.GetPlayerLevel("mw-1").Crystals = 3;
			LevelManager.Instance.GetPlayerLevel("mw-2").Crystals = 2;
			LevelManager.Instance.Save();
			Root root = OpenMenu();
			// 3 crystals from mw-1 and 2 from mw-2 give 5, enough for andromeda. Unlocking it also
			// unlocks the moon suit it grants, and the unlocked panel replaces the galaxies.
			Assert.Equal(5, root.Crystals);

			root.MainMenu.Play();
			Engine.Run(1.1f);
			Galaxy andromeda = root.GalaxyMenu.Galaxies.GetItem(1);
			andromeda.Select();
			Assert.True(andromeda.CanUnlock);
			andromeda.Unlock();
			Assert.False(andromeda.Locked);
			Assert.True(LevelManager.Instance.GetPlayerGalaxy("andromeda").Unlocked);
			Assert.True(LevelManager.Instance.GetPlayerSuit("suit-moon").Unlocked);
			UnlockedContext unlocked = root.GalaxyMenu.Unlocked;
			Assert.True(unlocked.Visible);
			Assert.Equal("Moon Suit", unlocked.Name);
			Assert.Equal(SuitType.Moon, unlocked.Type);
			Assert.False(root.GalaxiesVisible);

			// Equip wears the suit at once; 1.1 s later the panel closes and the galaxies return.
			unlocked.Equip();
			Assert.True(unlocked.Equipped);
			Assert.Equal("suit-moon", LevelManager.Instance.SuitId);
			Engine.Run(1.1f);
			Assert.False(unlocked.Visible);
			Assert.True(root.GalaxiesVisible);

			root.GalaxyMenu.Back();
			Engine.Run(2.1f);
			root.MainMenu.Suit();
			SuitItem explorer = root.SuitMenu.Suits.GetItem(0);
			// Item 1, the moon suit, is worn. Wearing item 0 switches back to the explorer suit.
			Assert.True(root.SuitMenu.Suits.GetItem(1).Worn);
			Assert.False(explorer.Locked);
			explorer.Wear();
			Assert.True(root.SuitMenu.Suits.GetItem(0).Worn);
			Assert.Equal("suit-explorer", LevelManager.Instance.SuitId);
			root.SuitMenu.Back();
			Assert.Same(root.MainMenu, root.SelectedMenu);
		}

		[Fact]
		public void AGalaxyThatGrantsNoSuitUnlocksAndLeavesTheGalaxiesShowing()
		{
			Engine.LoadScene("Menu");
			LevelManager.Instance.GetPlayerLevel("mw-1").Crystals = 4;
			LevelManager.Instance.Save();
			Root root = OpenMenu();
			// The galaxy's suit is cleared after loading, and 4 crystals are enough here. The test
			// shows that an unlock with no suit skips the panel and keeps the galaxies visible.
			LevelManager.Instance.GetGalaxy("andromeda").Suit = null;

			root.MainMenu.Play();
			Engine.Run(1.1f);
			Galaxy andromeda = root.GalaxyMenu.Galaxies.GetItem(1);
			andromeda.Select();
			andromeda.Unlock();
			Assert.True(LevelManager.Instance.GetPlayerGalaxy("andromeda").Unlocked);
			Assert.False(root.GalaxyMenu.Unlocked.Visible);
			Assert.True(root.GalaxiesVisible);
		}

		[Fact]
		public void ALockedSuitIsNotWorn()
		{
			Root root = OpenMenu();
			root.MainMenu.Suit();
			SuitItem moon = root.SuitMenu.Suits.GetItem(1);
			Assert.True(moon.Locked);
			// Wear on a locked suit changes nothing.
			moon.Wear();
			Assert.False(root.SuitMenu.Suits.GetItem(1).Worn);
			Assert.Equal("suit-explorer", LevelManager.Instance.SuitId);
		}

		[Fact]
		public void PurchasesShowLoadingUntilTheStoreAnswersAndOnlyAPaidAnswerHidesRemoveAds()
		{
			Root root = OpenMenu();
			// Each purchase flag is set at once and cleared on the next frame. Restoring with
			// nothing paid shows no alert, and the remove-ads button stays.
			root.MainMenu.RemoveAds();
			Assert.True(root.MainMenu.RemoveAdsLoading);
			root.MainMenu.RestorePurchases();
			Assert.True(root.MainMenu.RestorePurchasesLoading);
			Engine.Step();
			Assert.False(root.MainMenu.RemoveAdsLoading);
			Assert.False(root.MainMenu.RestorePurchasesLoading);
			Assert.DoesNotContain(EtceteraAndroid.Calls, call => call.StartsWith("showAlert"));
			Engine.Step();
			Assert.True(root.MainMenu.RemoveAdsVisible);

			// Once paid, restoring shows the confirmation alert through EtceteraAndroid, and the
			// button is hidden a frame later.
			P31.Billing.SetPaid(true);
			root.MainMenu.RestorePurchases();
			Engine.Step();
			Assert.Contains("showAlert(Purchases Restored, Your purchases have been restored., OK)", EtceteraAndroid.Calls);
			Engine.Step();
			Assert.False(root.MainMenu.RemoveAdsVisible);
		}
	}
}
