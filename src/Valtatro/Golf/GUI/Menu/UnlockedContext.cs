/*
 * Holds the state of a panel for a newly unlocked suit as five observable values, and passes its
 * two actions on to the galaxy menu that owns it. Each value keeps its data in a Property object,
 * and its plain accessor reads and writes through that object, so code and anything watching the
 * Property see the same value. Equip hands the choice to ParentMenu, and GalaxyUnlockedNext hides
 * the panel, clears Equipped and shows the galaxies again through ParentMenu's root. ParentMenu
 * must therefore be assigned before either action runs, since both use it without a null check.
 */
using EZData;

namespace Valtatro.Golf.GUI.Menu
{
    /// <summary>
    /// The panel that shows the suit a newly unlocked galaxy grants.
    /// </summary>
    public class UnlockedContext : Context
    {
        public GalaxyMenu ParentMenu;

        private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
        private readonly Property<string> _privateNameProperty = new Property<string>();
        private readonly Property<string> _privateDetailsProperty = new Property<string>();
        private readonly Property<SuitType> _privateTypeProperty = new Property<SuitType>();
        private readonly Property<bool> _privateEquippedProperty = new Property<bool>();

        public Property<bool> VisibleProperty
        {
            get { return this._privateVisibleProperty; }
        }
        public bool Visible
        {
            get { return this.VisibleProperty.GetValue(); }
            set { this.VisibleProperty.SetValue(value); }
        }
        public Property<string> NameProperty
        {
            get { return this._privateNameProperty; }
        }
        public string Name
        {
            get { return this.NameProperty.GetValue(); }
            set { this.NameProperty.SetValue(value); }
        }
        public Property<string> DetailsProperty
        {
            get { return this._privateDetailsProperty; }
        }
        public string Details
        {
            get { return this.DetailsProperty.GetValue(); }
            set { this.DetailsProperty.SetValue(value); }
        }
        public Property<SuitType> TypeProperty
        {
            get { return this._privateTypeProperty; }
        }
        public SuitType Type
        {
            get { return this.TypeProperty.GetValue(); }
            set { this.TypeProperty.SetValue(value); }
        }
        public Property<bool> EquippedProperty
        {
            get { return this._privateEquippedProperty; }
        }
        public bool Equipped
        {
            get { return this.EquippedProperty.GetValue(); }
            set { this.EquippedProperty.SetValue(value); }
        }

        public void Equip()
        {
            this.ParentMenu.EquipUnlockedSuit();
        }

        /// <summary>
        /// Closes the panel and shows the galaxies again.
        /// </summary>
        public void GalaxyUnlockedNext()
        {
            this.Visible = false;
            // Reset to false so the panel does not still read as equipped the next time it is made
            // visible.
            this.Equipped = false;
            this.ParentMenu.root.GalaxiesVisible = true;
        }
    }
}
