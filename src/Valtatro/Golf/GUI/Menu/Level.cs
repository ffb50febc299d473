/*
 * Holds the bindable state of one entry in the level menu: its identity and display values, plus
 * boolean flags that mirror the menu's transition and visibility state. Each value lives in a
 * private EZData.Property and is exposed twice: as the Property object, for binding or change
 * subscription, and as a plain typed accessor that reads and writes through it.
 * LevelMenu.UpdateLevels takes instances from the model, sets ParentMenu and adds them to its
 * Levels collection. The menu's handlers then write the Selected, transition and visibility flags,
 * while Play and Select route user actions back into that menu.
 */
using UnityEngine;

namespace Valtatro.Golf.GUI.Menu {
	public class Level : EZData.Context {

		/// <summary>
		/// Back-reference set by LevelMenu.UpdateLevels when the level is added. It is null until
		/// then, so Play and Select throw a NullReferenceException on a level that has not been
		/// through UpdateLevels.
		/// </summary>
		public LevelMenu ParentMenu;

		/// <summary>
		/// Only stores the root; ParentMenu and every property value are filled in afterwards by
		/// other code.
		/// </summary>
		public Level(Root root) {
			this.Root = root;
		}

		public Root Root { get; set; }
		
		/// <summary>
		/// Key for the level: LevelMenu matches it against the model's current level id to pick the
		/// initial selection, compares it to mark Selected, and passes it to the model when
		/// selecting or loading the level.
		/// </summary>
		private readonly EZData.Property<string> _privateIdProperty = new EZData.Property<string>();
		public EZData.Property<string> IdProperty {
			get {
				return _privateIdProperty;
			}
		}
		/// <summary>
		/// Typed accessor over IdProperty; reads and writes go to the same Property object, so
		/// setting Id is seen by anything bound to IdProperty, and the same holds for every
		/// accessor below.
		/// </summary>
		public string Id {
			get {
				return IdProperty.GetValue();
			}
			set {
				IdProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
		public EZData.Property<string> NameProperty {
			get {
				return _privateNameProperty;
			}
		}
		public string Name {
			get {
				return NameProperty.GetValue();
			}
			set {
				NameProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<int> _privateCrystalsProperty = new EZData.Property<int>();
		public EZData.Property<int> CrystalsProperty {
			get {
				return _privateCrystalsProperty;
			}
		}
		public int Crystals {
			get {
				return CrystalsProperty.GetValue();
			}
			set {
				CrystalsProperty.SetValue(value);
			}
		}

		/// <summary>
		/// True for every level whose Id equals the selected item's Id, false for the others.
		/// LevelMenu.OnSelectionChanged rewrites it on each selection change, so writing it here
		/// does not change the collection's selection; use Select for that.
		/// </summary>
		private readonly EZData.Property<bool> _privateSelectedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> SelectedProperty {
			get {
				return _privateSelectedProperty;
			}
		}
		public bool Selected {
			get {
				return SelectedProperty.GetValue();
			}
			set {
				SelectedProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<int> _privateTextureTypeProperty = new EZData.Property<int>();
		public EZData.Property<int> TextureTypeProperty {
			get {
				return _privateTextureTypeProperty;
			}
		}
		public int TextureType {
			get {
				return TextureTypeProperty.GetValue();
			}
			set {
				TextureTypeProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<string> _privateTMinusTextProperty = new EZData.Property<string>();
		public EZData.Property<string> TMinusTextProperty {
			get {
				return _privateTMinusTextProperty;
			}
		}
		public string TMinusText {
			get {
				return TMinusTextProperty.GetValue();
			}
			set {
				TMinusTextProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateHasScoreProperty = new EZData.Property<bool>();
		public EZData.Property<bool> HasScoreProperty {
			get {
				return _privateHasScoreProperty;
			}
		}
		public bool HasScore {
			get {
				return HasScoreProperty.GetValue();
			}
			set {
				HasScoreProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<int> _privateScoreProperty = new EZData.Property<int>();
		public EZData.Property<int> ScoreProperty {
			get {
				return _privateScoreProperty;
			}
		}
		public int Score {
			get {
				return ScoreProperty.GetValue();
			}
			set {
				ScoreProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Copied from the menu's own value by LevelMenu.SetTransitionOn for every level, whichever
		/// menus the transition is between.
		/// </summary>
		private readonly EZData.Property<bool> _privateTransitionOnProperty = new EZData.Property<bool>();
		public EZData.Property<bool> TransitionOnProperty {
			get {
				return _privateTransitionOnProperty;
			}
		}
		public bool TransitionOn {
			get {
				return TransitionOnProperty.GetValue();
			}
			set {
				TransitionOnProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Written only for the level that is the collection's selected item when SetTransitionOn
		/// runs, and the Unselected twin is then left untouched for that level. Neither flag clears
		/// the other, so if the selection moves between transitions both can be true.
		/// </summary>
		private readonly EZData.Property<bool> _privateTransitionOnSelectedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> TransitionOnSelectedProperty {
			get {
				return _privateTransitionOnSelectedProperty;
			}
		}
		public bool TransitionOnSelected {
			get {
				return TransitionOnSelectedProperty.GetValue();
			}
			set {
				TransitionOnSelectedProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateTransitionOnUnselectedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> TransitionOnUnselectedProperty {
			get {
				return _privateTransitionOnUnselectedProperty;
			}
		}
		public bool TransitionOnUnselected {
			get {
				return TransitionOnUnselectedProperty.GetValue();
			}
			set {
				TransitionOnUnselectedProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Set only when the menu transition involves GalaxyMenu and no LoadingMenu; when both are
		/// involved, the Loading flags below are set instead. Example: LevelMenu to GalaxyMenu sets
		/// these, while LoadingMenu to LevelMenu does not.
		/// </summary>
		private readonly EZData.Property<bool> _privateGalaxyTransitionOnProperty = new EZData.Property<bool>();
		public EZData.Property<bool> GalaxyTransitionOnProperty {
			get {
				return _privateGalaxyTransitionOnProperty;
			}
		}
		public bool GalaxyTransitionOn {
			get {
				return GalaxyTransitionOnProperty.GetValue();
			}
			set {
				GalaxyTransitionOnProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateGalaxyTransitionOnSelectedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> GalaxyTransitionOnSelectedProperty {
			get {
				return _privateGalaxyTransitionOnSelectedProperty;
			}
		}
		public bool GalaxyTransitionOnSelected {
			get {
				return GalaxyTransitionOnSelectedProperty.GetValue();
			}
			set {
				GalaxyTransitionOnSelectedProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateGalaxyTransitionOnUnselectedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> GalaxyTransitionOnUnselectedProperty {
			get {
				return _privateGalaxyTransitionOnUnselectedProperty;
			}
		}
		public bool GalaxyTransitionOnUnselected {
			get {
				return GalaxyTransitionOnUnselectedProperty.GetValue();
			}
			set {
				GalaxyTransitionOnUnselectedProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Set when either the source or the target menu is a LoadingMenu; for a level this takes
		/// precedence over the Galaxy flags.
		/// </summary>
		private readonly EZData.Property<bool> _privateLoadingTransitionOnProperty = new EZData.Property<bool>();
		public EZData.Property<bool> LoadingTransitionOnProperty {
			get {
				return _privateLoadingTransitionOnProperty;
			}
		}
		public bool LoadingTransitionOn {
			get {
				return LoadingTransitionOnProperty.GetValue();
			}
			set {
				LoadingTransitionOnProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateLoadingTransitionOnSelectedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> LoadingTransitionOnSelectedProperty {
			get {
				return _privateLoadingTransitionOnSelectedProperty;
			}
		}
		public bool LoadingTransitionOnSelected {
			get {
				return LoadingTransitionOnSelectedProperty.GetValue();
			}
			set {
				LoadingTransitionOnSelectedProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateLoadingTransitionOnUnselectedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> LoadingTransitionOnUnselectedProperty {
			get {
				return _privateLoadingTransitionOnUnselectedProperty;
			}
		}
		public bool LoadingTransitionOnUnselected {
			get {
				return LoadingTransitionOnUnselectedProperty.GetValue();
			}
			set {
				LoadingTransitionOnUnselectedProperty.SetValue(value);
			}
		}

		/// <summary>
		/// The Off family mirrors the On family above but is written by LevelMenu.SetTransitionOff,
		/// with the same selected/unselected split and the same loading-over-galaxy precedence.
		/// </summary>
		private readonly EZData.Property<bool> _privateTransitionOffProperty = new EZData.Property<bool>();
		public EZData.Property<bool> TransitionOffProperty {
			get {
				return _privateTransitionOffProperty;
			}
		}
		public bool TransitionOff {
			get {
				return TransitionOffProperty.GetValue();
			}
			set {
				TransitionOffProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateTransitionOffSelectedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> TransitionOffSelectedProperty {
			get {
				return _privateTransitionOffSelectedProperty;
			}
		}
		public bool TransitionOffSelected {
			get {
				return TransitionOffSelectedProperty.GetValue();
			}
			set {
				TransitionOffSelectedProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateTransitionOffUnselectedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> TransitionOffUnselectedProperty {
			get {
				return _privateTransitionOffUnselectedProperty;
			}
		}
		public bool TransitionOffUnselected {
			get {
				return TransitionOffUnselectedProperty.GetValue();
			}
			set {
				TransitionOffUnselectedProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateGalaxyTransitionOffProperty = new EZData.Property<bool>();
		public EZData.Property<bool> GalaxyTransitionOffProperty {
			get {
				return _privateGalaxyTransitionOffProperty;
			}
		}
		public bool GalaxyTransitionOff {
			get {
				return GalaxyTransitionOffProperty.GetValue();
			}
			set {
				GalaxyTransitionOffProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateGalaxyTransitionOffSelectedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> GalaxyTransitionOffSelectedProperty {
			get {
				return _privateGalaxyTransitionOffSelectedProperty;
			}
		}
		public bool GalaxyTransitionOffSelected {
			get {
				return GalaxyTransitionOffSelectedProperty.GetValue();
			}
			set {
				GalaxyTransitionOffSelectedProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateGalaxyTransitionOffUnselectedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> GalaxyTransitionOffUnselectedProperty {
			get {
				return _privateGalaxyTransitionOffUnselectedProperty;
			}
		}
		public bool GalaxyTransitionOffUnselected {
			get {
				return GalaxyTransitionOffUnselectedProperty.GetValue();
			}
			set {
				GalaxyTransitionOffUnselectedProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateLoadingTransitionOffProperty = new EZData.Property<bool>();
		public EZData.Property<bool> LoadingTransitionOffProperty {
			get {
				return _privateLoadingTransitionOffProperty;
			}
		}
		public bool LoadingTransitionOff {
			get {
				return LoadingTransitionOffProperty.GetValue();
			}
			set {
				LoadingTransitionOffProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateLoadingTransitionOffSelectedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> LoadingTransitionOffSelectedProperty {
			get {
				return _privateLoadingTransitionOffSelectedProperty;
			}
		}
		public bool LoadingTransitionOffSelected {
			get {
				return LoadingTransitionOffSelectedProperty.GetValue();
			}
			set {
				LoadingTransitionOffSelectedProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateLoadingTransitionOffUnselectedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> LoadingTransitionOffUnselectedProperty {
			get {
				return _privateLoadingTransitionOffUnselectedProperty;
			}
		}
		public bool LoadingTransitionOffUnselected {
			get {
				return LoadingTransitionOffUnselectedProperty.GetValue();
			}
			set {
				LoadingTransitionOffUnselectedProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Mirrors the menu's TransitionComplete and is copied to every level whenever that menu
		/// value changes.
		/// </summary>
		private readonly EZData.Property<bool> _privateTransitionCompleteProperty = new EZData.Property<bool>();
		public EZData.Property<bool> TransitionCompleteProperty {
			get {
				return _privateTransitionCompleteProperty;
			}
		}
		public bool TransitionComplete {
			get {
				return TransitionCompleteProperty.GetValue();
			}
			set {
				TransitionCompleteProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Written by LevelMenu.OnLevelsVisibleChanged with the menu's LevelsVisible; as with the
		/// transition flags, only the Selected or the Unselected twin is written for a given level.
		/// </summary>
		private readonly EZData.Property<bool> _privateLevelsVisibleProperty = new EZData.Property<bool>();
		public EZData.Property<bool> LevelsVisibleProperty {
			get {
				return _privateLevelsVisibleProperty;
			}
		}
		public bool LevelsVisible {
			get {
				return LevelsVisibleProperty.GetValue();
			}
			set {
				LevelsVisibleProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateLevelsVisibleSelectedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> LevelsVisibleSelectedProperty {
			get {
				return _privateLevelsVisibleSelectedProperty;
			}
		}
		public bool LevelsVisibleSelected {
			get {
				return LevelsVisibleSelectedProperty.GetValue();
			}
			set {
				LevelsVisibleSelectedProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateLevelsVisibleUnselectedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> LevelsVisibleUnselectedProperty {
			get {
				return _privateLevelsVisibleUnselectedProperty;
			}
		}
		public bool LevelsVisibleUnselected {
			get {
				return LevelsVisibleUnselectedProperty.GetValue();
			}
			set {
				LevelsVisibleUnselectedProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Plays whatever the parent menu has selected, which is not necessarily this level, so
		/// call Select first if this entry should be loaded. The menu may defer the request while
		/// its transition is running.
		/// </summary>
		public void Play() {
			this.ParentMenu.Play();
		}

		/// <summary>
		/// Finds this instance in the parent's Levels and selects its index; the parent's
		/// OnSelectionChange handler then updates Selected on each level and tells the model. ==
		/// compares references here, so another Level object with the same Id does not match, and a
		/// level that is not in the collection selects nothing. Example: with three levels and this
		/// one at index 2, the loop calls SelectItem(2) once.
		/// </summary>
		public void Select() {
			for(int i = 0; i < this.ParentMenu.Levels.Count; i++) {
				if(this.ParentMenu.Levels.GetItem(i) == this) {
					this.ParentMenu.Levels.SelectItem(i);
				}
			}
		}
	}
}
