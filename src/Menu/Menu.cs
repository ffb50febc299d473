using EZData;

namespace Menu
{
	/// <summary>
	/// Base of the menus that Root switches between. Root sets the transition flags, Visible and
	/// TransitionComplete; subclasses mirror them onto their items.
	/// </summary>
	public class Menu : Context
	{
		private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
		private readonly Property<bool> _privateTransitionOnProperty = new Property<bool>();
		private readonly Property<bool> _privateTransitionOffProperty = new Property<bool>();
		private readonly Property<bool> _privateTransitionCompleteProperty = new Property<bool>();

		public Property<bool> VisibleProperty
		{
			get { return _privateVisibleProperty; }
		}
		public bool Visible
		{
			get { return VisibleProperty.GetValue(); }
			set { VisibleProperty.SetValue(value); }
		}
		public Property<bool> TransitionOnProperty
		{
			get { return _privateTransitionOnProperty; }
		}
		public bool TransitionOn
		{
			get { return TransitionOnProperty.GetValue(); }
			set { TransitionOnProperty.SetValue(value); }
		}
		public Property<bool> TransitionOffProperty
		{
			get { return _privateTransitionOffProperty; }
		}
		public bool TransitionOff
		{
			get { return TransitionOffProperty.GetValue(); }
			set { TransitionOffProperty.SetValue(value); }
		}
		public Property<bool> TransitionCompleteProperty
		{
			get { return _privateTransitionCompleteProperty; }
		}
		public bool TransitionComplete
		{
			get { return TransitionCompleteProperty.GetValue(); }
			set { TransitionCompleteProperty.SetValue(value); }
		}

		public virtual void SetTransitionOn(bool newValue, Menu fromMenu, Menu toMenu)
		{
			TransitionOn = newValue;
		}

		public virtual void SetTransitionOff(bool newValue, Menu fromMenu, Menu toMenu)
		{
			TransitionOff = newValue;
		}

		/// <summary>
		/// Seconds this menu takes to come on from fromMenu.
		/// </summary>
		public virtual float GetTransitionDuration(Menu fromMenu)
		{
			return 1f;
		}

		/// <summary>
		/// Seconds after which this menu takes commands, counted from the start of its transition.
		/// </summary>
		public virtual float GetTransitionCompleteDelay(Menu fromMenu)
		{
			return GetTransitionDuration(fromMenu);
		}

		public virtual void Back()
		{
		}
	}
}
