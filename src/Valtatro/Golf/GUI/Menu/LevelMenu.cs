/*
 * Drives the level-selection screen: it rebuilds its Levels collection from the model, keeps each
 * Level's Selected, transition and visibility flags in step with its own state, and turns Back and
 * Play into menu switches on root. The constructor wires three handlers. Selection changes push
 * the chosen Id to the model, TransitionComplete changes are copied to every level, and
 * LevelsVisible changes rebuild the list and push visibility flags. Back and Play issued before
 * the current transition is complete are deferred through root.ViewModel.Invoke, and commandQueued
 * limits them to one pending command.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Valtatro.Golf.GUI.Menu {
	using Menu = global::Menu.Menu;
	public class LevelMenu : Menu {

		private Root root;
		/// <summary>
		/// Shared by Back and Play: while it is true, both ignore new requests, so a pending Back
		/// also blocks Play. Only QueuedBack and QueuedPlay clear it, once the transition has
		/// completed.
		/// </summary>
		private bool commandQueued = false;

		public LevelMenu(Root root) {
			this.root = root;
			// Field initializers run before the constructor body, so Levels and the Property
			// objects already exist when these handlers are attached.
			this.Levels.OnSelectionChange += OnSelectionChanged;
			this.TransitionCompleteProperty.OnChange += OnTransitionCompleteChanged;
			this.LevelsVisibleProperty.OnChange += OnLevelsVisibleChanged;
		}

		private readonly EZData.Collection<Level> _privateLevels = new EZData.Collection<Level>(false);
		public EZData.Collection<Level> Levels {
			get {
				return this._privateLevels;
			}
		}

		private readonly EZData.Property<Vector3> _privateNavPositionProperty = new EZData.Property<Vector3>();
		public EZData.Property<Vector3> NavPositionProperty {
			get {
				return _privateNavPositionProperty;
			}
		}
		public Vector3 NavPosition {
			get {
				return NavPositionProperty.GetValue();
			}
			set {
				NavPositionProperty.SetValue(value);
			}
		}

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
		
		public void Settings() {
			this.root.SelectedMenu = this.root.SettingsMenu;
		}

		/// <summary>
		/// While the transition is still running this schedules LevelBack again 0.1 s later. Once
		/// it is complete, it clears commandQueued before calling Back, which would otherwise
		/// reject the call as already queued.
		/// </summary>
		public void QueuedBack() {
			if(!TransitionComplete) {
				root.ViewModel.Invoke("LevelBack", 0.1f);
				return;
			} else {
				this.commandQueued = false;
				this.Back();
			}
		}

		/// <summary>
		/// Goes to GalaxyMenu at once if the transition is complete; otherwise it marks a command
		/// as queued and schedules LevelBack after 0.1 s. Example: Back at 0 s mid-transition
		/// queues, and a Play at 0.05 s then only logs "Command already queued.".
		/// </summary>
		public override void Back() {
			if(commandQueued) {
				Debug.Log("Command already queued.");
				return;
			}
			if(!TransitionComplete) {
				this.commandQueued = true;
				root.ViewModel.Invoke("LevelBack", 0.1f);
				return;
			}
			this.root.SelectedMenu = this.root.GalaxyMenu;
		}

		/// <summary>
		/// Same retry step as QueuedBack, ending in Play.
		/// </summary>
		public void QueuedPlay() {
			if(!TransitionComplete) {
				root.ViewModel.Invoke("LevelPlay", 0.1f);
				return;
			} else {
				this.commandQueued = false;
				this.Play();
			}
		}

		public void Play() {
			if(commandQueued) {
				Debug.Log("Command already queued.");
				return;
			}
			if(!TransitionComplete) {
				this.commandQueued = true;
				root.ViewModel.Invoke("LevelPlay", 0.1f);
				return;
			}

			// With nothing selected, Play does nothing and the menu stays. Otherwise the loading
			// menu is selected before LoadLevel is asked for the selected Id.
			Level selectedLevel = this.Levels.SelectedItem;
			if(selectedLevel == null) {
				return;
			}
			this.root.SelectedMenu = this.root.LoadingMenu;
			this.root.Model.ViewModel.LoadLevel(selectedLevel.Id);
		}

		/// <summary>
		/// Entering from LoadingMenu takes 0 seconds and every other source takes 1. The check is
		/// on the exact runtime type, so a subclass of LoadingMenu gets 1, and fromMenu must not be
		/// null.
		/// </summary>
		public override float GetTransitionDuration(Menu fromMenu) {
			if(fromMenu.GetType() == typeof(LoadingMenu)) {
				return 0f;
			}
			return 1f;
		}

		public void SetLevelsVisible(Menu fromMenu, Menu toMenu, bool newValue) {
			this.LevelsVisible = newValue;
		}

		/// <summary>
		/// Replaces the collection with the model's list and gives each level this menu as parent.
		/// The level whose Id equals the model's current level id is selected; if several match,
		/// the last wins, and if none match, index 0 is selected. NavPosition then holds the count
		/// in all three components, e.g. 4 levels give (4, 4, 4).
		/// </summary>
		public void UpdateLevels() {
			List<Level> modelLevels = this.root.Model.GetLevels();
			this.Levels.Clear();

			int indexToSelect = -1;
			for(int i = 0; i < modelLevels.Count; i++) {
				Level level = modelLevels[i];
				level.ParentMenu = this;
				Levels.Add(level);
				if(level.Id == this.root.Model.GetCurrentLevelId()) {
					indexToSelect = i;
				}
			}
			if(indexToSelect > -1) {
				this.Levels.SelectItem(indexToSelect);
			} else {
				this.Levels.SelectItem(0);
			}

			this.NavPosition = new Vector3(this.Levels.Count, this.Levels.Count, this.Levels.Count);
		}


		/// <summary>
		/// Marks Selected by Id rather than by reference, so every level sharing the selected Id is
		/// marked, then reports the Id to the model; a null selection changes nothing.
		/// </summary>
		private void OnSelectionChanged() {
			Level selectedItem = Levels.SelectedItem;
			if(selectedItem == null) {
				return;
			}
			for(int i = 0; i < Levels.Count; i++) {
				Level level = Levels.GetItem(i);
				if(level.Id.Equals(selectedItem.Id)) {
					level.Selected = true;
				} else {
					level.Selected = false;
				}
			}
			this.root.Model.SelectLevel(selectedItem.Id);
		}

		private void OnTransitionCompleteChanged() {
			if(Levels == null) {
				return;
			}
			for(int i = 0; i < Levels.Count; i++) {
				Levels.GetItem(i).TransitionComplete = this.TransitionComplete;
			}
		}

		private void OnLevelsVisibleChanged() {
			if(Levels == null) {
				return;
			}
			// Rebuilding before the loop lets the fresh items receive the visibility flags; when
			// hiding, the existing items are only updated.
			if(this.LevelsVisible) {
				this.UpdateLevels();
			}
			for(int i = 0; i < Levels.Count; i++) {
				Level level = Levels.GetItem(i);
				level.LevelsVisible = root.LevelMenu.LevelsVisible;
				if(Levels.SelectedItem == level) {
					level.LevelsVisibleSelected = root.LevelMenu.LevelsVisible;
				} else {
					level.LevelsVisibleUnselected = root.LevelMenu.LevelsVisible;
				}
			}
		}

		/// <summary>
		/// The base runs first, even when a menu is null. The menu-level Loading and Galaxy flags
		/// can both be set, but a level gets Galaxy flags only when no LoadingMenu is involved.
		/// Example: GalaxyMenu to LevelMenu gives loading false and galaxy true.
		/// </summary>
		public override void SetTransitionOn(bool newValue, Menu fromMenu, Menu toMenu) {
			base.SetTransitionOn(newValue, fromMenu, toMenu);

			if(fromMenu == null || toMenu == null) {
				return;
			}

			bool loading = fromMenu.GetType() == typeof(LoadingMenu) || toMenu.GetType() == typeof(LoadingMenu);
			bool galaxy = fromMenu.GetType() == typeof(GalaxyMenu) || toMenu.GetType() == typeof(GalaxyMenu);
			
			if(loading) {
				this.LoadingTransitionOn = newValue;
			}
			if(galaxy) {
				this.GalaxyTransitionOn = newValue;
			}
			
			if(Levels == null) {
				return;
			}
			
			for(int i = 0; i < Levels.Count; i++) {
				Level level = Levels.GetItem(i);
				level.TransitionOn = newValue;
				if(Levels.SelectedItem == level) {
					level.TransitionOnSelected = newValue;
				} else {
					level.TransitionOnUnselected = newValue;	
				}
				
				if(loading) {
					level.LoadingTransitionOn = newValue;
					if(Levels.SelectedItem == level) {
						level.LoadingTransitionOnSelected = newValue;
					} else {
						level.LoadingTransitionOnUnselected = newValue;	
					}
				} else if(galaxy) {
					level.GalaxyTransitionOn = newValue;
					if(Levels.SelectedItem == level) {
						level.GalaxyTransitionOnSelected = newValue;
					} else {
						level.GalaxyTransitionOnUnselected = newValue;	
					}
				}
			}
		}

		/// <summary>
		/// Mirror of SetTransitionOn for the Off flags, with the same null check,
		/// selected/unselected split and loading-over-galaxy precedence.
		/// </summary>
		public override void SetTransitionOff(bool newValue, Menu fromMenu, Menu toMenu) {
			base.SetTransitionOff(newValue, fromMenu, toMenu);
			
			if(fromMenu == null || toMenu == null) {
				return;
			}
			
			bool loading = fromMenu.GetType() == typeof(LoadingMenu) || toMenu.GetType() == typeof(LoadingMenu);
			bool galaxy = fromMenu.GetType() == typeof(GalaxyMenu) || toMenu.GetType() == typeof(GalaxyMenu);

			if(loading) {
				this.LoadingTransitionOff = newValue;
			}
			if(galaxy) {
				this.GalaxyTransitionOff = newValue;
			}

			if(Levels == null) {
				return;
			}

			for(int i = 0; i < Levels.Count; i++) {
				Level level = Levels.GetItem(i);
				level.TransitionOff = newValue;
				if(Levels.SelectedItem == level) {
					level.TransitionOffSelected = newValue;
				} else {
					level.TransitionOffUnselected = newValue;	
				}

				if(loading) {
					level.LoadingTransitionOff = newValue;
					if(Levels.SelectedItem == level) {
						level.LoadingTransitionOffSelected = newValue;
					} else {
						level.LoadingTransitionOffUnselected = newValue;	
					}
				} else if(galaxy) {
					level.GalaxyTransitionOff = newValue;
					if(Levels.SelectedItem == level) {
						level.GalaxyTransitionOffSelected = newValue;
					} else {
						level.GalaxyTransitionOffUnselected = newValue;	
					}
				}
			}
		}
		
	}
}
