/*
 * Drives the galaxy selection screen. It rebuilds the galaxy list from root.Model, keeps each
 * Galaxy's selection, unlock and transition flags in step with its own state and with root and
 * LevelMenu, and switches root.SelectedMenu for Back and Play. Most of the work happens in
 * OnChange handlers wired up in the constructor, so setting a Property on this menu, on root or on
 * root.LevelMenu can fan out into writes on every Galaxy. Back and Play defer themselves through
 * root.ViewModel.Invoke while TransitionComplete is false, and commandQueued lets only one
 * deferred command wait at a time. Unlocking records the unlock in the model, recomputes every
 * galaxy's unlock flags and fills the reward panel in Unlocked.
 */
using EZData;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Valtatro.Golf.GUI.Menu
{
    public class GalaxyMenu : global::Menu.Menu
    {
        /// <summary>
        /// root.LevelMenu must already exist, since its properties are subscribed to here. Unlocked
        /// gets its back-reference before any handler can run. The handlers read Galaxies, which
        /// stays empty until UpdateGalaxies fills it.
        /// </summary>
        public GalaxyMenu(Root root)
        {
            this.root = root;
            this.Unlocked = new UnlockedContext();
            this.Unlocked.ParentMenu = this;
            Galaxies.OnSelectionChange += this.OnSelectionChanged;
            this.TransitionCompleteProperty.OnChange += this.OnTransitionCompleteChanged;
            root.LevelMenu.LevelsVisibleProperty.OnChange += this.OnLevelsVisibleChanged;
            root.LevelMenu.GalaxyTransitionOffProperty.OnChange += this.OnLevelMenuGalaxyTransitionOffChanged;
            root.NextLevelAnimationActiveProperty.OnChange += this.OnLevelAnimationActiveChanged;
            this.VisibleProperty.OnChange += this.OnVisibleChanged;
            root.TransitionActiveProperty.OnChange += this.OnRootTransitionActiveChanged;
        }

        private readonly Collection<Galaxy> _privateGalaxies = new Collection<Galaxy>(false);
        public Collection<Galaxy> Galaxies
        {
            get
            {
                return this._privateGalaxies;
            }
        }

        private readonly Property<bool> _privatePaddingVisibleProperty = new Property<bool>();
        public Property<bool> PaddingVisibleProperty
        {
            get
            {
                return this._privatePaddingVisibleProperty;
            }
        }

        public bool PaddingVisible
        {
            get
            {
                return this.PaddingVisibleProperty.GetValue();
            }
            set
            {
                this.PaddingVisibleProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Set by UpdateGalaxies to the galaxy count on all three axes, so five galaxies give (5,
        /// 5, 5).
        /// </summary>
        private readonly Property<Vector3> _privateNavPositionProperty = new Property<Vector3>();
        public Property<Vector3> NavPositionProperty
        {
            get
            {
                return this._privateNavPositionProperty;
            }
        }

        public Vector3 NavPosition
        {
            get
            {
                return this.NavPositionProperty.GetValue();
            }
            set
            {
                this.NavPositionProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateTitleTransitionOnProperty = new Property<bool>();
        public Property<bool> TitleTransitionOnProperty
        {
            get
            {
                return this._privateTitleTransitionOnProperty;
            }
        }

        public bool TitleTransitionOn
        {
            get
            {
                return this.TitleTransitionOnProperty.GetValue();
            }
            set
            {
                this.TitleTransitionOnProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateTitleTransitionOffProperty = new Property<bool>();
        public Property<bool> TitleTransitionOffProperty
        {
            get
            {
                return this._privateTitleTransitionOffProperty;
            }
        }

        public bool TitleTransitionOff
        {
            get
            {
                return this.TitleTransitionOffProperty.GetValue();
            }
            set
            {
                this.TitleTransitionOffProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateLevelTransitionOnProperty = new Property<bool>();
        public Property<bool> LevelTransitionOnProperty
        {
            get
            {
                return this._privateLevelTransitionOnProperty;
            }
        }

        public bool LevelTransitionOn
        {
            get
            {
                return this.LevelTransitionOnProperty.GetValue();
            }
            set
            {
                this.LevelTransitionOnProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateLevelTransitionOffProperty = new Property<bool>();
        public Property<bool> LevelTransitionOffProperty
        {
            get
            {
                return this._privateLevelTransitionOffProperty;
            }
        }

        public bool LevelTransitionOff
        {
            get
            {
                return this.LevelTransitionOffProperty.GetValue();
            }
            set
            {
                this.LevelTransitionOffProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Recomputed from three inputs by UpdateGalaxyNavEnabled whenever any one of them changes.
        /// </summary>
        private readonly Property<bool> _privateGalaxyNavEnabledProperty = new Property<bool>();
        public Property<bool> GalaxyNavEnabledProperty
        {
            get
            {
                return this._privateGalaxyNavEnabledProperty;
            }
        }

        public bool GalaxyNavEnabled
        {
            get
            {
                return this.GalaxyNavEnabledProperty.GetValue();
            }
            set
            {
                this.GalaxyNavEnabledProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Reward panel context; ShowUnlocked fills it and EquipUnlockedSuit marks it Equipped.
        /// </summary>
        public UnlockedContext Unlocked { get; private set; }

        /// <summary>
        /// Retry path for a deferred Back. While the transition is still running it schedules
        /// GalaxyBack again after 0.1. Once the transition is complete it clears commandQueued
        /// before calling Back, because Back would otherwise see the flag and drop the command.
        /// </summary>
        public void QueuedBack()
        {
            if (this.TransitionComplete == false)
            {
                this.root.ViewModel.Invoke("GalaxyBack", 0.1f);
            } else
            {
                this.commandQueued = false;
                this.Back();
            }
        }

        /// <summary>
        /// The first call during a transition sets commandQueued and schedules GalaxyBack. Further
        /// Back or Play calls are dropped with a log until QueuedBack or QueuedPlay clears the
        /// flag. With the transition complete and nothing queued, it switches straight to MainMenu.
        /// </summary>
        public override void Back()
        {
            if (this.commandQueued)
            {
                Debug.Log("Command already queued.");
            } else if (this.TransitionComplete == false)
            {
                this.commandQueued = true;
                this.root.ViewModel.Invoke("GalaxyBack", 0.1f);
            } else
            {
                this.root.SelectedMenu = this.root.MainMenu;
            }
        }

        /// <summary>
        /// Same retry pattern as QueuedBack, ending in Play.
        /// </summary>
        public void QueuedPlay()
        {
            if (this.TransitionComplete == false)
            {
                this.root.ViewModel.Invoke("GalaxyPlay", 0.1f);
            } else
            {
                this.commandQueued = false;
                this.Play();
            }
        }

        /// <summary>
        /// Shares commandQueued with Back, so a pending Back blocks a Play and the other way round.
        /// When allowed, it switches root to LevelMenu.
        /// </summary>
        public void Play()
        {
            if (this.commandQueued)
            {
                Debug.Log("Command already queued.");
            } else if (this.TransitionComplete == false)
            {
                this.commandQueued = true;
                this.root.ViewModel.Invoke("GalaxyPlay", 0.1f);
            } else
            {
                this.root.SelectedMenu = this.root.LevelMenu;
            }
        }

        /// <summary>
        /// Acts on the selected galaxy and does nothing when its CanUnlock is false. Locked is
        /// cleared before UpdateGalaxiesCanUnlock so the next galaxy sees an unlocked predecessor:
        /// unlocking B in [A, B, C] turns C.ReadyToUnlock true. Suits are refreshed before the
        /// reward panel opens.
        /// </summary>
        public void Unlock()
        {
            Galaxy galaxy = Galaxies.SelectedItem;

            if (galaxy.CanUnlock == false) return;

            root.Model.UnlockGalaxy(galaxy.Id);
            galaxy.Locked = false;

            UpdateGalaxiesCanUnlock();
            root.SuitMenu.UpdateSuits();

            ShowUnlocked(galaxy.Id);
        }

        /// <summary>
        /// Returns quietly when nothing is selected or the model offers no suit for the selection.
        /// Otherwise it wears the suit, marks the panel Equipped, refreshes the suit menu and
        /// schedules GalaxyUnlockedNext after 1.0.
        /// </summary>
        public void EquipUnlockedSuit()
        {
            Galaxy galaxy = Galaxies.SelectedItem;
            if (galaxy == null) return;
            Suit suit = root.Model.GetSuitToUnlock(galaxy.Id);
            if (suit == null) return;

            root.Model.WearSuit(suit.Id);
			Unlocked.Equipped = true;

            this.root.SuitMenu.UpdateSuits();

            this.root.ViewModel.Invoke("GalaxyUnlockedNext", 1.0f);
        }

        /// <summary>
        /// Recomputes CanUnlock and ReadyToUnlock in list order. Each entry's ReadyToUnlock reads
        /// its predecessor's Locked, which this method does not change.
        /// </summary>
        public void UpdateGalaxiesCanUnlock()
        {
            if (Galaxies == null) return;

            for (int i = 0; i < Galaxies.Count; i++)
            {
                UpdateGalaxyCanUnlock(i, Galaxies.GetItem(i));
            }
        }

        /// <summary>
        /// Replaces the list with the model's galaxies, setting ParentMenu on each one before it is
        /// added.
        /// </summary>
        public void UpdateGalaxies()
        {
            List<Galaxy> galaxies = root.Model.GetGalaxies();

            Galaxies.Clear();
            int selectedGalaxy = -1;
            for (int i = 0; i < galaxies.Count; i++)
            {
                Galaxy galaxy = galaxies[i];
                galaxy.ParentMenu = this;
                // Called before Add, so at index i the collection holds exactly entries 0 to i-1,
                // and GetItem(i - 1) is the previous galaxy from this same rebuild.
                UpdateGalaxyCanUnlock(i, galaxy);
                Galaxies.Add(galaxy);

                // If several Ids match, the last match wins; if none match, no SelectItem call is
                // made here.
                if (galaxy.Id == root.Model.GetCurrentGalaxyId())
                {
                    selectedGalaxy = i;
                }
            }

            if (selectedGalaxy > -1)
            {
                Galaxies.SelectItem(selectedGalaxy);
            }

            this.NavPosition = new Vector3(Galaxies.Count, Galaxies.Count, Galaxies.Count);

            // Reapplies LevelsVisibleSelected and LevelsVisibleUnselected now that the selection
            // may have moved.
            this.OnLevelsVisibleChanged();
        }

        /// <summary>
        /// Base runs first; with a null from or to menu, nothing else is set. Types are matched
        /// exactly, so a subclass of MainMenu or LevelMenu counts as neither.
        /// </summary>
        public override void SetTransitionOn(bool newValue, global::Menu.Menu fromMenu, global::Menu.Menu toMenu)
        {
            base.SetTransitionOn(newValue, fromMenu, toMenu);

            if (fromMenu == null || toMenu == null) return;

            bool transitioningToFromTitle = fromMenu.GetType() == typeof(MainMenu) || toMenu.GetType() == typeof(MainMenu);
            bool transitioningToFromLevel = fromMenu.GetType() == typeof(LevelMenu) || toMenu.GetType() == typeof(LevelMenu);

            if (transitioningToFromTitle) this.TitleTransitionOn = newValue;
            if (transitioningToFromLevel) this.LevelTransitionOn = newValue;


            if (this.Galaxies == null) return;

            for (int i = 0; i < Galaxies.Count; i++)
            {
                Galaxy galaxy = Galaxies.GetItem(i);

                galaxy.TransitionOn = newValue;

                // Title takes priority. For MainMenu to LevelMenu, both menu-level flags above are
                // set, but each galaxy only gets its Title flags.
                if (transitioningToFromTitle)
                {
                    galaxy.TitleTransitionOn = newValue;

                    if (Galaxies.SelectedItem == galaxy)
                    {
                        galaxy.TitleTransitionOnSelected = newValue;

                    } else
                    {
                        galaxy.TitleTransitionOnUnselected = newValue;
                    }
                } else if (transitioningToFromLevel)
                {
                    // Transitioning to/from Level. Determines how Galaxy transitions if level stuff is visible
                    // or hidden.

                    galaxy.LevelTransitionOn = newValue;

                    // A transition from LevelMenu clears LevelsVisibleUnselected on every galaxy,
                    // the selected one included, before the Selected/Unselected split below.
                    if (fromMenu.GetType() == typeof(LevelMenu))
                    {
                        galaxy.LevelsVisibleUnselected = false;
                    }

                    if (Galaxies.SelectedItem == Galaxies.GetItem(i))
                    {
                        galaxy.LevelTransitionOnSelected = newValue;

                    } else
                    {
                        galaxy.LevelTransitionOnUnselected = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of SetTransitionOn for the Off flags, without the LevelsVisibleUnselected reset.
        /// </summary>
        public override void SetTransitionOff(bool newValue, global::Menu.Menu fromMenu, global::Menu.Menu toMenu)
        {
            base.SetTransitionOff(newValue, fromMenu, toMenu);

            if (fromMenu == null || toMenu == null) return;

            bool transitioningToFromTitle = fromMenu.GetType() == typeof(MainMenu) || toMenu.GetType() == typeof(MainMenu);
            bool transitioningToFromLevel = fromMenu.GetType() == typeof(LevelMenu) || toMenu.GetType() == typeof(LevelMenu);

            if (transitioningToFromTitle) this.TitleTransitionOff = newValue;
            if (transitioningToFromLevel) this.LevelTransitionOff = newValue;


            if (this.Galaxies == null) return;

            for (int i = 0; i < Galaxies.Count; i++)
            {
                Galaxy galaxy = Galaxies.GetItem(i);

                galaxy.TransitionOff = newValue;

                if (transitioningToFromTitle)
                {
                    galaxy.TitleTransitionOff = newValue;

                    if (Galaxies.SelectedItem == galaxy)
                    {
                        galaxy.TitleTransitionOffSelected = newValue;

                    }
                    else
                    {
                        galaxy.TitleTransitionOffUnselected = newValue;
                    }

                }  else if (transitioningToFromLevel)
                {
                    // Transitioning to/from Level. Determines how Galaxy transitions if level stuff is visible
                    // or hidden.

					galaxy.LevelTransitionOff = newValue;

                    if (Galaxies.SelectedItem == Galaxies.GetItem(i))
                    {
                        galaxy.LevelTransitionOffSelected = newValue;

                    }
                    else
                    {
                        galaxy.LevelTransitionOffUnselected = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Coming from LevelMenu fixes the duration at 1; every other menu uses the base duration.
        /// </summary>
        public override float GetTransitionDuration(global::Menu.Menu fromMenu)
        {
            if (fromMenu.GetType() == typeof(LevelMenu))
            {
                return 1;
            }

            return base.GetTransitionDuration(fromMenu);
        }

        /// <summary>
        /// Unlike GetTransitionDuration, this never defers to the base: it returns 0.5 from
        /// LevelMenu and 1.0 from anything else.
        /// </summary>
        public override float GetTransitionCompleteDelay(global::Menu.Menu fromMenu)
        {
            if (fromMenu.GetType() == typeof(LevelMenu))
            {
                return 0.5f;
            }

            return 1.0f;
        }

        /// <summary>
        /// CanUnlock compares root.Crystals with the galaxy's cost inclusively, so 10 crystals
        /// against a cost of 10 is enough. ReadyToUnlock is true at index 0 and otherwise only if
        /// the previous entry in Galaxies is unlocked, so Galaxies must already hold index i - 1.
        /// </summary>
        private void UpdateGalaxyCanUnlock(int i, Galaxy galaxy)
        {
            galaxy.CanUnlock = this.root.Crystals >= galaxy.CrystalsToUnlock;
            galaxy.ReadyToUnlock = i == 0 || Galaxies.GetItem(i - 1).Locked == false;
        }

        /// <summary>
        /// Returns early with no selection, leaving every Selected flag as it was. Matching uses Id
        /// equality rather than reference, and the model is told the selected Id last.
        /// </summary>
        private void OnSelectionChanged()
        {
            Galaxy selectedGalaxy = Galaxies.SelectedItem;

            if (selectedGalaxy == null) return;

            for (int i = 0; i < Galaxies.Count; i++)
            {
                Galaxy galaxy = Galaxies.GetItem(i);
                if (galaxy.Id.Equals(selectedGalaxy.Id))
                {
                    galaxy.Selected = true;
                }
                else
                {
                    galaxy.Selected = false;
                }
            }

            root.Model.SelectGalaxy(selectedGalaxy.Id);
        }

        private void OnTransitionCompleteChanged()
        {
            if (Galaxies == null) return;

            for (int i = 0; i < Galaxies.Count; i++)
            {
                Galaxy galaxy = Galaxies.GetItem(i);
                galaxy.TransitionComplete = this.TransitionComplete;
            }
        }

        /// <summary>
        /// Each galaxy gets only one of the two flags written, picked by the current selection; the
        /// other keeps its old value.
        /// </summary>
        private void OnLevelsVisibleChanged()
        {
            if (Galaxies == null) return;

            for (int i = 0; i < Galaxies.Count; i++)
            {
                Galaxy galaxy = Galaxies.GetItem(i);

                if (Galaxies.SelectedItem == galaxy)
                {
                    galaxy.LevelsVisibleSelected = root.LevelMenu.LevelsVisible;

                } else
                {
                    galaxy.LevelsVisibleUnselected = root.LevelMenu.LevelsVisible;
                }
            }
        }

        /// <summary>
        /// The value comes from root.LevelMenu.TransitionOff and is split between Selected and
        /// Unselected like the transition flags.
        /// </summary>
        private void OnLevelMenuGalaxyTransitionOffChanged()
        {
            if (Galaxies == null) return;

            bool transitionOff = root.LevelMenu.TransitionOff;

            for (int i = 0; i < Galaxies.Count; i++)
            {
                Galaxy galaxy = Galaxies.GetItem(i);

                galaxy.LevelMenuGalaxyTransitionOff = transitionOff;

                if (Galaxies.SelectedItem == galaxy)
                {
                    galaxy.LevelMenuGalaxyTransitionOffSelected = transitionOff;

                }
                else
                {
                    galaxy.LevelMenuGalaxyTransitionOffUnselected = transitionOff;
                }
            }
        }

        /// <summary>
        /// The nav flag is refreshed first because it depends on Visible as well.
        /// </summary>
        private void OnVisibleChanged()
        {
            this.UpdateGalaxyNavEnabled();

            if (Galaxies == null) return;

            for (int i = 0; i < Galaxies.Count; i++)
            {
                Galaxy galaxy = Galaxies.GetItem(i);
                galaxy.MenuVisible = this.Visible;
            }
        }

        private void OnRootTransitionActiveChanged()
        {
            this.UpdateGalaxyNavEnabled();

			for (int i = 0; i < Galaxies.Count; i++)
			{
				Galaxy galaxy = Galaxies.GetItem(i);
                galaxy.TransitionActive = this.root.TransitionActive;

				// With the menu hidden, no root transition running and B selected, only B shows
				// particles. With the menu visible, every galaxy shows them, and any root
				// transition turns them all off.
				galaxy.ParticlesVisible = this.root.TransitionActive == false && (this.Visible || (this.Galaxies.SelectedItem == galaxy));
			}
        }

        private void OnLevelAnimationActiveChanged()
        {
            this.UpdateGalaxyNavEnabled();

            Debug.Log("NextLevelAnimationActive: " + root.NextLevelAnimationActive);
        }

        /// <summary>
        /// True only when the menu is visible, no root transition is running and no next-level
        /// animation is active. Each of the three change handlers calls this, so a change in any
        /// input is reflected.
        /// </summary>
        private void UpdateGalaxyNavEnabled()
        {
            this.GalaxyNavEnabled = this.Visible && this.root.TransitionActive == false && this.root.NextLevelAnimationActive == false;
        }

        /// <summary>
        /// Opens the reward panel and hides the galaxy list. A galaxy that grants no suit opens no
        /// panel and leaves the list showing.
        /// </summary>
        private void ShowUnlocked(string galaxyId)
        {
            Suit suit = root.Model.GetSuitToUnlock(galaxyId);
            if (suit == null) return;

            this.Unlocked.Visible = true;
            this.Unlocked.Details = suit.Details;
            this.Unlocked.Name = suit.Name;
            this.Unlocked.Type = suit.Type;
            
            root.GalaxiesVisible = false;
        }

        /// <summary>
        /// Public and set by the constructor; the methods here reach the model, the other menus and
        /// the crystal count through it.
        /// </summary>
        public Root root;
        /// <summary>
        /// Shared by Back and Play. It is set when a command is deferred and cleared in QueuedBack
        /// and QueuedPlay just before they run the command.
        /// </summary>
        private bool commandQueued;
    }
}
