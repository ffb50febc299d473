/*
 * Serves as the menu scene's IMenuModel. At Start it builds the Root, shows the crystal total and
 * opens the main menu, or the suit menu once if the level scene set
 * LevelManager.SuitMenuRequested. Queries build fresh Galaxy and Level contexts on each call from
 * LevelManager's data and the player's progress; commands pass straight to LevelManager or
 * IapResponder. TransitionEnded and TransitionCompleted are the targets of Root's Invoke calls;
 * the other private forwarders are likewise parameterless, so they can be scheduled by name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valtatro.Golf.GUI.Menu
{
    /// <summary>
    /// The menu scene's model: builds the menu Root at Start, opens the main menu (or the suit
    /// menu when the level asked for it), answers the menus from LevelManager and runs the
    /// commands and transitions they schedule through Invoke.
    /// </summary>
    public class MenuViewModel : MonoBehaviour, IMenuModel
    {
        public Root Root { get; private set; }

        void Start()
        {
            Root = new Root(this);
            Root.Crystals = LevelManager.Instance.Crystals;
            Root.SelectedMenu = Root.MainMenu;
            // Cleared straight away so the request opens the suit menu only once; MainMenu was
            // already selected, so this second selection runs Root's timed transition from it.
            if (LevelManager.SuitMenuRequested)
            {
                LevelManager.SuitMenuRequested = false;
                Root.SelectedMenu = Root.SuitMenu;
            }
        }

        void Update()
        {
            // Checked every frame, so the button hides as soon as a purchase sets AdsRemoved.
            Root.MainMenu.RemoveAdsVisible = !SettingsManager.Instance.Settings.AdsRemoved;
        }

        /// <summary>
        /// Lets Root reach this MonoBehaviour for Invoke and CancelInvoke.
        /// </summary>
        public MenuViewModel ViewModel
        {
            get { return this; }
        }

        public void LoadLevel(string levelId)
        {
            LevelManager.Instance.LoadLevel(levelId);
        }

        /// <summary>
        /// These are reached only by their names as strings, so renaming one silently breaks the
        /// calls that schedule it.
        /// </summary>
        void GalaxyBack()
        {
            Root.GalaxyMenu.QueuedBack();
        }

        void GalaxyPlay()
        {
            Root.GalaxyMenu.QueuedPlay();
        }

        void GalaxyUnlockedNext()
        {
            Root.GalaxyMenu.Unlocked.GalaxyUnlockedNext();
        }

        void LevelBack()
        {
            Root.LevelMenu.QueuedBack();
        }

        void LevelPlay()
        {
            Root.LevelMenu.QueuedPlay();
        }

        /// <summary>
        /// Invoked by name from Root.SelectedMenu after the new menu's transition duration.
        /// </summary>
        void TransitionEnded()
        {
            Root.EndTransition();
        }

        /// <summary>
        /// Invoked by name after the new menu's complete delay.
        /// </summary>
        void TransitionCompleted()
        {
            Root.CompleteTransition();
        }

        public List<Galaxy> GetGalaxies()
        {
            LevelManager levelManager = LevelManager.Instance;
            List<Galaxy> galaxies = new List<Galaxy>();
            for (int i = 0; i < levelManager.Galaxies.Length; i++)
            {
                // global:: picks the level-data Galaxy, not this namespace's menu Galaxy context.
                global::Galaxy definition = levelManager.Galaxies[i];
                PlayerGalaxy playerGalaxy = levelManager.GetPlayerGalaxy(definition.Id);
                GalaxyScore score = playerGalaxy.Score;

                Galaxy galaxy = new Galaxy(Root);
                galaxy.Id = definition.Id;
                galaxy.Name = definition.Name;
                galaxy.Locked = !playerGalaxy.Unlocked;
                galaxy.CrystalsToUnlock = definition.CrystalsToUnlock;
                galaxy.Crystals = score.Crystals;
                // Sums the crystals of every level in the galaxy: levels of 3, 2 and 3 give 8.
                foreach (global::Level level in definition.Levels)
                    galaxy.CrystalsPossible += level.Crystals;
                // True once any level in the galaxy has a best score.
                galaxy.HasScore = playerGalaxy.PlayerLevels.Exists(playerLevel => playerLevel.BestScore != null);
                galaxy.Score = score.Score;
                // The galaxy's index in LevelManager.Galaxies.
                galaxy.TextureType = i;
                galaxies.Add(galaxy);
            }
            return galaxies;
        }

        public string GetCurrentGalaxyId()
        {
            return LevelManager.Instance.CurrentGalaxyId;
        }

        public void SelectGalaxy(string galaxyId)
        {
            LevelManager.Instance.SelectGalaxy(galaxyId);
        }

        public void UnlockGalaxy(string galaxyId)
        {
            LevelManager.Instance.UnlockGalaxy(galaxyId);
        }

        public Suit GetSuitToUnlock(string galaxyId)
        {
            return LevelManager.Instance.GetGalaxy(galaxyId).Suit;
        }

        public void WearSuit(string suitId)
        {
            LevelManager.Instance.WearSuit(suitId);
        }

        /// <summary>
        /// The current galaxy's levels with the player's results.
        /// </summary>
        public List<Level> GetLevels()
        {
            // Uses whichever galaxy LevelManager currently has selected.
            List<PlayerLevel> playerLevels = LevelManager.Instance.CurrentGalaxy.PlayerLevels;
            List<Level> levels = new List<Level>();
            for (int i = 0; i < playerLevels.Count; i++)
            {
                PlayerLevel playerLevel = playerLevels[i];
                LevelScore best = playerLevel.BestScore;
                LevelScore bestTMinus = playerLevel.BestTMinus;

                Level level = new Level(Root);
                level.Id = playerLevel.LevelId;
                level.Name = playerLevel.Level.Name;
                level.Crystals = playerLevel.Crystals;
                level.HasScore = best != null;
                level.Score = best == null ? 0 : best.Score;
                // Shows seconds as minutes and two-digit seconds: 125 gives 2:05; without a best
                // T-minus the text is empty.
                level.TMinusText = bestTMinus == null ? string.Empty : string.Format("{0}:{1:00}", bestTMinus.TMinus / 60, bestTMinus.TMinus % 60);
                // The level's index within its galaxy, so the same values repeat across galaxies.
                level.TextureType = i;
                levels.Add(level);
            }
            return levels;
        }

        public string GetCurrentLevelId()
        {
            return LevelManager.Instance.CurrentLevelId;
        }

        public void SelectLevel(string levelId)
        {
            LevelManager.Instance.SelectLevel(levelId);
        }

        public IapResponder RestorePurchases()
        {
            return IapResponder.RestorePurchases();
        }

        public IapResponder RemoveAds()
        {
            return IapResponder.RemoveAds();
        }
    }
}
