namespace Valtatro.Golf.GUI.Menu {
	using Menu = global::Menu.Menu;

	/// <summary>
	/// Has no state of its own. Back returns to the menu it was opened from.
	/// </summary>
	public class SettingsMenu : Menu {

		private Root root;

		public SettingsMenu(Root root) {
			this.root = root;
		}

		public override void Back() {
			root.SelectedMenu = root.PreviousMenu ?? root.MainMenu;
		}
	}
}
