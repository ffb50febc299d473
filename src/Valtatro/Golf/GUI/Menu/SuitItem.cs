/*
 * Bindable view of one suit in the suit menu: the parent SuitMenu fills Id, Name, Details, Locked
 * and Worn, which are EZData properties the view binds to. Wear passes through the parent menu's
 * model to LevelManager, then calls the parent's UpdateSuits to refresh the list.
 */
namespace Valtatro.Golf.GUI.Menu {
	/// <summary>
	/// One suit in the suit menu. Wear puts on an unlocked suit.
	/// </summary>
	public class SuitItem : EZData.Context {

		/// <summary>
		/// Gives access to the model and to the list refresh.
		/// </summary>
		private SuitMenu parentMenu;

		public SuitItem(SuitMenu parentMenu) {
			this.parentMenu = parentMenu;
		}

		/// <summary>
		/// The public setters go through these properties, so bound views can observe each change.
		/// </summary>
		private readonly EZData.Property<string> _privateIdProperty = new EZData.Property<string>();
		private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
		private readonly EZData.Property<string> _privateDetailsProperty = new EZData.Property<string>();
		private readonly EZData.Property<bool> _privateLockedProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateWornProperty = new EZData.Property<bool>();

		public EZData.Property<string> IdProperty {
			get { return _privateIdProperty; }
		}
		public string Id {
			get { return IdProperty.GetValue(); }
			set { IdProperty.SetValue(value); }
		}
		public EZData.Property<string> NameProperty {
			get { return _privateNameProperty; }
		}
		public string Name {
			get { return NameProperty.GetValue(); }
			set { NameProperty.SetValue(value); }
		}
		public EZData.Property<string> DetailsProperty {
			get { return _privateDetailsProperty; }
		}
		public string Details {
			get { return DetailsProperty.GetValue(); }
			set { DetailsProperty.SetValue(value); }
		}
		public EZData.Property<bool> LockedProperty {
			get { return _privateLockedProperty; }
		}
		public bool Locked {
			get { return LockedProperty.GetValue(); }
			set { LockedProperty.SetValue(value); }
		}
		public EZData.Property<bool> WornProperty {
			get { return _privateWornProperty; }
		}
		public bool Worn {
			get { return WornProperty.GetValue(); }
			set { WornProperty.SetValue(value); }
		}

		public void Wear() {
			// A locked suit is ignored silently: nothing reaches the model and the list is not
			// refreshed.
			if(Locked) {
				return;
			}
			// Id must already be set, since it names the suit to wear.
			parentMenu.Model.WearSuit(Id);
			// Refreshed after wearing, so the list shows the new choice.
			parentMenu.UpdateSuits();
		}
	}
}
