/*
 * Binding context for one crystal on the level-complete screen: State and SkipToEnd are observable
 * properties, and CrystalDisplayed forwards to the owning Root so it can count the reveal and mark
 * the next crystal.
 */
using EZData;

namespace Valtatro.Golf.GUI.LevelComplete
{
	public class Crystal : Context
	{
		/// <summary>
		/// Must be assigned before CrystalDisplayed is called; nothing in this class sets it.
		/// </summary>
		public Root RootContext;

		private readonly Property<int> _privateStateProperty = new Property<int>();
		private readonly Property<bool> _privateSkipToEndProperty = new Property<bool>();

		public Crystal ()
		{

		}
		public Property<int> StateProperty
		{
			get { return _privateStateProperty; }
		}
		public int State
		{
			get { return StateProperty.GetValue(); }
			set { StateProperty.SetValue(value); }
		}
		public Property<bool> SkipToEndProperty
		{
			get { return _privateSkipToEndProperty; }
		}
		public bool SkipToEnd
		{
			get { return SkipToEndProperty.GetValue(); }
			set { SkipToEndProperty.SetValue(value); }
		}

		public void CrystalDisplayed()
		{
			RootContext.CrystalDisplayed();
		}
	}
}
