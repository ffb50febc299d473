/*
 * Backs the main menu screen: its actions switch root.SelectedMenu to the galaxy, suit or settings
 * menus, toggle a settings panel, change the quality setting, and start purchase-restore or
 * ad-removal requests. Each purchase request raises a loading flag while its responder is pending
 * and clears it from the responder's Complete event. The Quality string is refreshed from
 * QualityManager at construction and after each toggle.
 */
using UnityEngine;
using Quality;

namespace Valtatro.Golf.GUI.Menu {
	using Menu = global::Menu.Menu;
	public class MainMenu : Menu {

		private Root root;

		public MainMenu(Root root) {
			this.root = root;
			this.UpdateQualityProperty();
		}

		private readonly EZData.Property<bool> _privateShowSettingsProperty = new EZData.Property<bool>();
		public EZData.Property<bool> ShowSettingsProperty {
			get {
				return _privateShowSettingsProperty;
			}
		}
		public bool ShowSettings {
			get {
				return ShowSettingsProperty.GetValue();
			}
			set {
				ShowSettingsProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateSettingsVisibleProperty = new EZData.Property<bool>();
		public EZData.Property<bool> SettingsVisibleProperty {
			get {
				return _privateSettingsVisibleProperty;
			}
		}
		public bool SettingsVisible {
			get {
				return SettingsVisibleProperty.GetValue();
			}
			set {
				SettingsVisibleProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateRemoveAdsVisibleProperty = new EZData.Property<bool>();
		public EZData.Property<bool> RemoveAdsVisibleProperty {
			get {
				return _privateRemoveAdsVisibleProperty;
			}
		}
		public bool RemoveAdsVisible {
			get {
				return RemoveAdsVisibleProperty.GetValue();
			}
			set {
				RemoveAdsVisibleProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateRemoveAdsLoadingProperty = new EZData.Property<bool>();
		public EZData.Property<bool> RemoveAdsLoadingProperty {
			get {
				return _privateRemoveAdsLoadingProperty;
			}
		}
		public bool RemoveAdsLoading {
			get {
				return RemoveAdsLoadingProperty.GetValue();
			}
			set {
				RemoveAdsLoadingProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateRestorePurchasesLoadingProperty = new EZData.Property<bool>();
		public EZData.Property<bool> RestorePurchasesLoadingProperty {
			get {
				return _privateRestorePurchasesLoadingProperty;
			}
		}
		public bool RestorePurchasesLoading {
			get {
				return RestorePurchasesLoadingProperty.GetValue();
			}
			set {
				RestorePurchasesLoadingProperty.SetValue(value);
			}
		}
		
		private readonly EZData.Property<string> _privateQualityProperty = new EZData.Property<string>();
		public EZData.Property<string> QualityProperty {
			get {
				return _privateQualityProperty;
			}
		}
		public string Quality {
			get {
				return QualityProperty.GetValue();
			}
			set {
				QualityProperty.SetValue(value);
			}
		}
		
		/// <summary>
		/// Ignored until the entry transition is complete; unlike LevelMenu.Play, the request is
		/// dropped rather than retried.
		/// </summary>
		public void Play() {
			if(!TransitionComplete) {
				return;
			}
			root.SelectedMenu = root.GalaxyMenu;
		}

		public void Suit() {
			root.SelectedMenu = root.SuitMenu;
		}
		
		public void Settings() {
			root.SelectedMenu = root.SettingsMenu;
		}
		
		/// <summary>
		/// Showing sets SettingsVisible too, but hiding only clears ShowSettings, so
		/// SettingsVisible stays true until HideSettings or SetTransitionOff clears it.
		/// </summary>
		public void ToggleSettings() {
			this.ShowSettings = !this.ShowSettings;
			if(this.ShowSettings) {
				this.SettingsVisible = true;
			}
		}

		public void HideSettings() {
			this.SettingsVisible = false;
		}

		/// <summary>
		/// Leaving the menu resets both settings flags, so the panel is hidden when the menu is
		/// shown again.
		/// </summary>
		public override void SetTransitionOff(bool newValue, Menu fromMenu, Menu toMenu) {
			base.SetTransitionOff(newValue, fromMenu, toMenu);
			this.ShowSettings = false;
			this.SettingsVisible = false;
		}

		/// <summary>
		/// SuitMenu decides the duration when returning from it; every other source takes 2
		/// seconds.
		/// </summary>
		public override float GetTransitionDuration(Menu fromMenu) {
			if(fromMenu.GetType() == typeof(SuitMenu)) {
				return ((SuitMenu)fromMenu).GetExitTransitionDuration(this);
			}
			return 2f;
		}

		/// <summary>
		/// A null responder means no request was started, so the loading flag stays off. Otherwise
		/// Complete clears the flag and Success shows a confirmation alert.
		/// </summary>
		public void RestorePurchases() {
			IapResponder iapResponder = root.Model.RestorePurchases();
			if(iapResponder != null) {
				this.RestorePurchasesLoading = true;
				iapResponder.Complete += RestorePurchasesComplete;
				iapResponder.Success += RestorePurchasesSuccess;
			}
		}
		
		/// <summary>
		/// Same pattern as RestorePurchases, but only Complete is handled and no alert is shown.
		/// </summary>
		public void RemoveAds() {
			IapResponder iapResponder = root.Model.RemoveAds();
			if(iapResponder != null) {
				this.RemoveAdsLoading = true;
				iapResponder.Complete += RemoveAdsComplete;
			}
		}
		
		/// <summary>
		/// Toggles first, then reads the name back so Quality shows the setting now in effect.
		/// </summary>
		public void ToggleQuality() {
			QualityManager.Instance.ToggleSpecifiedQuality();
			this.UpdateQualityProperty();
		}

		private void RemoveAdsComplete () {
			this.RemoveAdsLoading = false;
		}

		private void RestorePurchasesComplete () {
			this.RestorePurchasesLoading = false;
		}

		private void RestorePurchasesSuccess (string message) {
			EtceteraAndroid.showAlert("Purchases Restored","Your purchases have been restored.","OK");
		}

		private void UpdateQualityProperty() {
			this.Quality = QualityManager.Instance.SpecifiedQualityName;
		}
		
	}
}
