/*
 * Marker menu whose exact type LevelMenu checks to choose transition timing and flags.
 */
using UnityEngine;

namespace Valtatro.Golf.GUI.Menu {
	using Menu = global::Menu.Menu;
	public class LoadingMenu : Menu {
		public LoadingMenu(Root root) {

		}
	}
}
