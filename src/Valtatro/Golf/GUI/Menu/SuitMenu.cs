namespace Valtatro.Golf.GUI.Menu {
	using Menu = global::Menu.Menu;

	/// <summary>
	/// Lists every suit with its lock state and marks the one worn. Back returns to the menu it
	/// was opened from.
	/// </summary>
	public class SuitMenu : Menu {

		private Root root;

		public SuitMenu(Root root) {
			this.root = root;
		}

		private readonly EZData.Collection<SuitItem> _privateSuits = new EZData.Collection<SuitItem>(false);
		public EZData.Collection<SuitItem> Suits {
			get {
				return this._privateSuits;
			}
		}

		public IMenuModel Model {
			get {
				return root.Model;
			}
		}

		public void UpdateSuits() {
			LevelManager levelManager = LevelManager.Instance;
			this.Suits.Clear();
			foreach(Suit suit in levelManager.Suits) {
				SuitItem item = new SuitItem(this);
				item.Id = suit.Id;
				item.Name = suit.Name;
				item.Details = suit.Details;
				item.Locked = !levelManager.GetPlayerSuit(suit.Id).Unlocked;
				item.Worn = suit == levelManager.Suit;
				this.Suits.Add(item);
			}
		}

		public override void Back() {
			root.SelectedMenu = root.PreviousMenu ?? root.MainMenu;
		}

		/// <summary>
		/// Seconds the suit menu takes to go off towards toMenu.
		/// </summary>
		public float GetExitTransitionDuration(Menu toMenu) {
			return 1f;
		}
	}
}
