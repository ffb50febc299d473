/*
 * Holds the bindable state of one galaxy entry in the galaxy menu: its identity, lock and unlock
 * status, crystal counts, score, and many boolean transition and visibility flags. Each value
 * lives in an EZData Property. Code can reach it through the Property object, for binding and
 * OnChange subscription, or through a plain get/set wrapper that calls GetValue and SetValue.
 * GalaxyMenu owns the list of these objects, assigns ParentMenu when it rebuilds the list, and
 * pushes most of the flags into each instance from its selection and transition handlers. The
 * three methods at the end hand user actions back to that parent menu.
 */
using EZData;
using UnityEngine;

namespace Valtatro.Golf.GUI.Menu
{
    /// <summary>
    /// GalaxyMenu.UpdateGalaxies takes instances from root.Model.GetGalaxies() rather than building
    /// them here. Play, Unlock and Select are only usable once ParentMenu has been assigned.
    /// </summary>
    public class Galaxy : Context
    {
        /// <summary>
        /// Back-reference assigned by GalaxyMenu.UpdateGalaxies before the galaxy is added to the
        /// collection. Until then it is unset, and Play, Unlock and Select dereference it without a
        /// check.
        /// </summary>
        public GalaxyMenu ParentMenu;

        /// <summary>
        /// Only stores root. No Property is given a value here, so each keeps whatever a new
        /// Property&lt;T&gt; starts with until something writes it.
        /// </summary>
        public Galaxy(Root root)
        {
            this.Root = root;
        }

        /// <summary>
        /// Set once by the constructor; nothing in this class reads it.
        /// </summary>
        public Root Root { get; set; }

        /// <summary>
        /// Key GalaxyMenu uses to match galaxies: OnSelectionChanged compares Ids with Equals to
        /// decide which entries are Selected, and Unlock, EquipUnlockedSuit and ShowUnlocked pass
        /// it to the model.
        /// </summary>
        private readonly Property<string> _privateIdProperty = new Property<string>();
        public Property<string> IdProperty
        {
            get
            {
                return this._privateIdProperty;
            }
        }

        /// <summary>
        /// Plain accessor over IdProperty, and every wrapper below follows the same pattern. Writes
        /// go through SetValue, so subscribers to the Property's OnChange see a change made here
        /// exactly as if the Property were set directly.
        /// </summary>
        public string Id
        {
            get
            {
                return this.IdProperty.GetValue();
            }
            set
            {
                this.IdProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Nothing in GalaxyMenu reads or writes Name.
        /// </summary>
        private readonly Property<string> _privateNameProperty = new Property<string>();
        public Property<string> NameProperty
        {
            get
            {
                return this._privateNameProperty;
            }
        }

        public string Name
        {
            get
            {
                return this.NameProperty.GetValue();
            }
            set
            {
                this.NameProperty.SetValue(value);
            }
        }

        /// <summary>
        /// GalaxyMenu.Unlock sets this to false right after the model records the unlock.
        /// UpdateGalaxyCanUnlock reads the previous entry's Locked to decide this entry's
        /// ReadyToUnlock.
        /// </summary>
        private readonly Property<bool> _privateLockedProperty = new Property<bool>();
        public Property<bool> LockedProperty
        {
            get
            {
                return this._privateLockedProperty;
            }
        }

        public bool Locked
        {
            get
            {
                return this.LockedProperty.GetValue();
            }
            set
            {
                this.LockedProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Threshold compared with root.Crystals, not with this galaxy's Crystals. CanUnlock
        /// becomes true when root.Crystals &gt;= this value, so 12 against 10 and 10 against 10
        /// both pass, while 9 against 10 fails.
        /// </summary>
        private readonly Property<int> _privateCrystalsToUnlockProperty = new Property<int>();
        public Property<int> CrystalsToUnlockProperty
        {
            get
            {
                return this._privateCrystalsToUnlockProperty;
            }
        }

        public int CrystalsToUnlock
        {
            get
            {
                return this.CrystalsToUnlockProperty.GetValue();
            }
            set
            {
                this.CrystalsToUnlockProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Derived flag written by GalaxyMenu.UpdateGalaxyCanUnlock. GalaxyMenu.Unlock returns
        /// without doing anything when it is false, so its value decides unlocking until the list
        /// is recomputed.
        /// </summary>
        private readonly Property<bool> _privateCanUnlockProperty = new Property<bool>();
        public Property<bool> CanUnlockProperty
        {
            get
            {
                return this._privateCanUnlockProperty;
            }
        }

        public bool CanUnlock
        {
            get
            {
                return this.CanUnlockProperty.GetValue();
            }
            set
            {
                this.CanUnlockProperty.SetValue(value);
            }
        }

        /// <summary>
        /// True for the first galaxy in the list and for any galaxy whose predecessor is unlocked.
        /// For [A unlocked, B locked, C locked], B is ready and C is not, until B's Locked turns
        /// false and the flags are recomputed.
        /// </summary>
        private readonly Property<bool> _privateReadyToUnlockProperty = new Property<bool>();
        public Property<bool> ReadyToUnlockProperty
        {
            get
            {
                return this._privateReadyToUnlockProperty;
            }
        }

        public bool ReadyToUnlock
        {
            get
            {
                return this.ReadyToUnlockProperty.GetValue();
            }
            set
            {
                this.ReadyToUnlockProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Crystals and CrystalsPossible are not touched by GalaxyMenu and play no part in
        /// CanUnlock, which is judged against root.Crystals.
        /// </summary>
        private readonly Property<int> _privateCrystalsProperty = new Property<int>();
        public Property<int> CrystalsProperty
        {
            get
            {
                return this._privateCrystalsProperty;
            }
        }

        public int Crystals
        {
            get
            {
                return this.CrystalsProperty.GetValue();
            }
            set
            {
                this.CrystalsProperty.SetValue(value);
            }
        }

        private readonly Property<int> _privateCrystalsPossibleProperty = new Property<int>();
        public Property<int> CrystalsPossibleProperty
        {
            get
            {
                return this._privateCrystalsPossibleProperty;
            }
        }

        public int CrystalsPossible
        {
            get
            {
                return this.CrystalsPossibleProperty.GetValue();
            }
            set
            {
                this.CrystalsPossibleProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Mirror of the collection's selection, rewritten for every entry in
        /// GalaxyMenu.OnSelectionChanged by comparing Ids, so every entry sharing the selected Id
        /// reads true. Writing it directly does not move the collection's selection; Select does
        /// that.
        /// </summary>
        private readonly Property<bool> _privateSelectedProperty = new Property<bool>();
        public Property<bool> SelectedProperty
        {
            get
            {
                return this._privateSelectedProperty;
            }
        }

        public bool Selected
        {
            get
            {
                return this.SelectedProperty.GetValue();
            }
            set
            {
                this.SelectedProperty.SetValue(value);
            }
        }

        private readonly Property<int> _privateTextureTypeProperty = new Property<int>();
        public Property<int> TextureTypeProperty
        {
            get
            {
                return this._privateTextureTypeProperty;
            }
        }

        public int TextureType
        {
            get
            {
                return this.TextureTypeProperty.GetValue();
            }
            set
            {
                this.TextureTypeProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateHasScoreProperty = new Property<bool>();
        public Property<bool> HasScoreProperty
        {
            get
            {
                return this._privateHasScoreProperty;
            }
        }

        public bool HasScore
        {
            get
            {
                return this.HasScoreProperty.GetValue();
            }
            set
            {
                this.HasScoreProperty.SetValue(value);
            }
        }

        private readonly Property<int> _privateScoreProperty = new Property<int>();
        public Property<int> ScoreProperty
        {
            get
            {
                return this._privateScoreProperty;
            }
        }

        public int Score
        {
            get
            {
                return this.ScoreProperty.GetValue();
            }
            set
            {
                this.ScoreProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Set on every galaxy by GalaxyMenu.SetTransitionOn whatever the other menu is, as long as
        /// both the from and to menus are non-null. The Title and Level variants below are only set
        /// for transitions involving MainMenu or LevelMenu.
        /// </summary>
        private readonly Property<bool> _privateTransitionOnProperty = new Property<bool>();
        public Property<bool> TransitionOnProperty
        {
            get
            {
                return this._privateTransitionOnProperty;
            }
        }

        public bool TransitionOn
        {
            get
            {
                return this.TransitionOnProperty.GetValue();
            }
            set
            {
                this.TransitionOnProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Counterpart written by GalaxyMenu.SetTransitionOff under the same rules.
        /// </summary>
        private readonly Property<bool> _privateTransitionOffProperty = new Property<bool>();
        public Property<bool> TransitionOffProperty
        {
            get
            {
                return this._privateTransitionOffProperty;
            }
        }

        public bool TransitionOff
        {
            get
            {
                return this.TransitionOffProperty.GetValue();
            }
            set
            {
                this.TransitionOffProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Copied from GalaxyMenu.TransitionComplete each time that menu's flag changes.
        /// </summary>
        private readonly Property<bool> _privateTransitionCompleteProperty = new Property<bool>();
        public Property<bool> TransitionCompleteProperty
        {
            get
            {
                return this._privateTransitionCompleteProperty;
            }
        }

        public bool TransitionComplete
        {
            get
            {
                return this.TransitionCompleteProperty.GetValue();
            }
            set
            {
                this.TransitionCompleteProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Set when MainMenu is the source or target of the transition. The Title check wins: when
        /// LevelMenu is on the other side, only the galaxy's Title flags change and its Level flags
        /// are left alone.
        /// </summary>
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

        /// <summary>
        /// Of each Selected/Unselected pair, only the one matching the galaxy's selection at that
        /// moment is written, and the other keeps its previous value. With B selected, B gets
        /// TitleTransitionOnSelected while A and C get TitleTransitionOnUnselected.
        /// </summary>
        private readonly Property<bool> _privateTitleTransitionOnSelectedProperty = new Property<bool>();
        public Property<bool> TitleTransitionOnSelectedProperty
        {
            get
            {
                return this._privateTitleTransitionOnSelectedProperty;
            }
        }

        public bool TitleTransitionOnSelected
        {
            get
            {
                return this.TitleTransitionOnSelectedProperty.GetValue();
            }
            set
            {
                this.TitleTransitionOnSelectedProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateTitleTransitionOnUnselectedProperty = new Property<bool>();
        public Property<bool> TitleTransitionOnUnselectedProperty
        {
            get
            {
                return this._privateTitleTransitionOnUnselectedProperty;
            }
        }

        public bool TitleTransitionOnUnselected
        {
            get
            {
                return this.TitleTransitionOnUnselectedProperty.GetValue();
            }
            set
            {
                this.TitleTransitionOnUnselectedProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Same rules as the Title On flags, written by GalaxyMenu.SetTransitionOff.
        /// </summary>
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

        private readonly Property<bool> _privateTitleTransitionOffSelectedProperty = new Property<bool>();
        public Property<bool> TitleTransitionOffSelectedProperty
        {
            get
            {
                return this._privateTitleTransitionOffSelectedProperty;
            }
        }

        public bool TitleTransitionOffSelected
        {
            get
            {
                return this.TitleTransitionOffSelectedProperty.GetValue();
            }
            set
            {
                this.TitleTransitionOffSelectedProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateTitleTransitionOffUnselectedProperty = new Property<bool>();
        public Property<bool> TitleTransitionOffUnselectedProperty
        {
            get
            {
                return this._privateTitleTransitionOffUnselectedProperty;
            }
        }

        public bool TitleTransitionOffUnselected
        {
            get
            {
                return this.TitleTransitionOffUnselectedProperty.GetValue();
            }
            set
            {
                this.TitleTransitionOffUnselectedProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Set when LevelMenu is on either side of the transition and MainMenu is on neither.
        /// </summary>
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

        /// <summary>
        /// Selected/Unselected split as for the Title flags, decided by reference comparison with
        /// the collection's SelectedItem.
        /// </summary>
        private readonly Property<bool> _privateLevelTransitionOnSelectedProperty = new Property<bool>();
        public Property<bool> LevelTransitionOnSelectedProperty
        {
            get
            {
                return this._privateLevelTransitionOnSelectedProperty;
            }
        }

        public bool LevelTransitionOnSelected
        {
            get
            {
                return this.LevelTransitionOnSelectedProperty.GetValue();
            }
            set
            {
                this.LevelTransitionOnSelectedProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateLevelTransitionOnUnselectedProperty = new Property<bool>();
        public Property<bool> LevelTransitionOnUnselectedProperty
        {
            get
            {
                return this._privateLevelTransitionOnUnselectedProperty;
            }
        }

        public bool LevelTransitionOnUnselected
        {
            get
            {
                return this.LevelTransitionOnUnselectedProperty.GetValue();
            }
            set
            {
                this.LevelTransitionOnUnselectedProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Written by GalaxyMenu.SetTransitionOff; unlike the On path, that method does not reset
        /// LevelsVisibleUnselected.
        /// </summary>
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

        private readonly Property<bool> _privateLevelTransitionOffSelectedProperty = new Property<bool>();
        public Property<bool> LevelTransitionOffSelectedProperty
        {
            get
            {
                return this._privateLevelTransitionOffSelectedProperty;
            }
        }

        public bool LevelTransitionOffSelected
        {
            get
            {
                return this.LevelTransitionOffSelectedProperty.GetValue();
            }
            set
            {
                this.LevelTransitionOffSelectedProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateLevelTransitionOffUnselectedProperty = new Property<bool>();
        public Property<bool> LevelTransitionOffUnselectedProperty
        {
            get
            {
                return this._privateLevelTransitionOffUnselectedProperty;
            }
        }

        public bool LevelTransitionOffUnselected
        {
            get
            {
                return this.LevelTransitionOffUnselectedProperty.GetValue();
            }
            set
            {
                this.LevelTransitionOffUnselectedProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Copy of root.LevelMenu.LevelsVisible for the selected galaxy, written by
        /// GalaxyMenu.OnLevelsVisibleChanged. That handler also runs at the end of UpdateGalaxies,
        /// so the flags follow a rebuilt selection.
        /// </summary>
        private readonly Property<bool> _privateLevelsVisibleSelectedProperty = new Property<bool>();
        public Property<bool> LevelsVisibleSelectedProperty
        {
            get
            {
                return this._privateLevelsVisibleSelectedProperty;
            }
        }

        public bool LevelsVisibleSelected
        {
            get
            {
                return this.LevelsVisibleSelectedProperty.GetValue();
            }
            set
            {
                this.LevelsVisibleSelectedProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Same copy for galaxies that are not selected. GalaxyMenu.SetTransitionOn also forces it
        /// to false on every galaxy, the selected one included, when the transition comes from
        /// LevelMenu.
        /// </summary>
        private readonly Property<bool> _privateLevelsVisibleUnselectedProperty = new Property<bool>();
        public Property<bool> LevelsVisibleUnselectedProperty
        {
            get
            {
                return this._privateLevelsVisibleUnselectedProperty;
            }
        }

        public bool LevelsVisibleUnselected
        {
            get
            {
                return this.LevelsVisibleUnselectedProperty.GetValue();
            }
            set
            {
                this.LevelsVisibleUnselectedProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Mirrors GalaxyMenu.Visible and is copied in GalaxyMenu.OnVisibleChanged.
        /// </summary>
        private readonly Property<bool> _privateMenuVisibleProperty = new Property<bool>();
        public Property<bool> MenuVisibleProperty
        {
            get
            {
                return this._privateMenuVisibleProperty;
            }
        }

        public bool MenuVisible
        {
            get
            {
                return this.MenuVisibleProperty.GetValue();
            }
            set
            {
                this.MenuVisibleProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Written from root.LevelMenu.TransitionOff whenever the level menu's GalaxyTransitionOff
        /// property changes. The Selected/Unselected pair below follows the same split by current
        /// selection.
        /// </summary>
        private readonly Property<bool> _privateLevelMenuGalaxyTransitionOffProperty = new Property<bool>();
        public Property<bool> LevelMenuGalaxyTransitionOffProperty
        {
            get
            {
                return this._privateLevelMenuGalaxyTransitionOffProperty;
            }
        }

        public bool LevelMenuGalaxyTransitionOff
        {
            get
            {
                return this.LevelMenuGalaxyTransitionOffProperty.GetValue();
            }
            set
            {
                this.LevelMenuGalaxyTransitionOffProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateLevelMenuGalaxyTransitionOffSelectedProperty = new Property<bool>();
        public Property<bool> LevelMenuGalaxyTransitionOffSelectedProperty
        {
            get
            {
                return this._privateLevelMenuGalaxyTransitionOffSelectedProperty;
            }
        }

        public bool LevelMenuGalaxyTransitionOffSelected
        {
            get
            {
                return this.LevelMenuGalaxyTransitionOffSelectedProperty.GetValue();
            }
            set
            {
                this.LevelMenuGalaxyTransitionOffSelectedProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateLevelMenuGalaxyTransitionOffUnselectedProperty = new Property<bool>();
        public Property<bool> LevelMenuGalaxyTransitionOffUnselectedProperty
        {
            get
            {
                return this._privateLevelMenuGalaxyTransitionOffUnselectedProperty;
            }
        }

        public bool LevelMenuGalaxyTransitionOffUnselected
        {
            get
            {
                return this.LevelMenuGalaxyTransitionOffUnselectedProperty.GetValue();
            }
            set
            {
                this.LevelMenuGalaxyTransitionOffUnselectedProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Copy of root.TransitionActive, refreshed in GalaxyMenu.OnRootTransitionActiveChanged.
        /// </summary>
        private readonly Property<bool> _privateTransitionActiveProperty = new Property<bool>();
        public Property<bool> TransitionActiveProperty
        {
            get
            {
                return this._privateTransitionActiveProperty;
            }
        }

        public bool TransitionActive
        {
            get
            {
                return this.TransitionActiveProperty.GetValue();
            }
            set
            {
                this.TransitionActiveProperty.SetValue(value);
            }
        }

        /// <summary>
        /// False while root.TransitionActive is true. Otherwise it is true when the menu is
        /// visible; when the menu is hidden, only the selected galaxy keeps it. GalaxyMenu
        /// recomputes it only in OnRootTransitionActiveChanged, not when visibility or selection
        /// changes.
        /// </summary>
        private readonly Property<bool> _privateParticlesVisibleProperty = new Property<bool>();
        public Property<bool> ParticlesVisibleProperty
        {
            get
            {
                return this._privateParticlesVisibleProperty;
            }
        }

        public bool ParticlesVisible
        {
            get
            {
                return this.ParticlesVisibleProperty.GetValue();
            }
            set
            {
                this.ParticlesVisibleProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Hands the request to the owning menu, which either switches to LevelMenu at once or
        /// defers itself while its transition is still running. No galaxy is passed along; the menu
        /// works from its own state.
        /// </summary>
        public void Play()
        {
            this.ParentMenu.Play();
            
        }

        /// <summary>
        /// Forwards to GalaxyMenu.Unlock. That method acts on the collection's SelectedItem rather
        /// than on this instance, so the result depends on what is selected when it runs.
        /// </summary>
        public void Unlock()
        {
            this.ParentMenu.Unlock();
            
        }

        /// <summary>
        /// Finds this instance by reference and selects its index; GalaxyMenu.OnSelectionChanged
        /// listens to the collection's selection change to update every Selected flag and the
        /// model. For [A, B, C], B.Select() calls SelectItem(1). Nothing happens if the instance is
        /// absent, and the loop does not stop at a match, so a repeated instance ends with its last
        /// index selected.
        /// </summary>
        public void Select()
        {
            for (int i = 0; i < ParentMenu.Galaxies.Count; i++)
            {
                if (ParentMenu.Galaxies.GetItem(i) == this)
                {
                    ParentMenu.Galaxies.SelectItem(i);
                }
            }
        }
    }
}
