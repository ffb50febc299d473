using EZData;

namespace Valtatro.Golf.GUI.Menu
{
	using Menu = global::Menu.Menu;

	/// <summary>
	/// Menu scene context. Selecting a menu runs the transition: the old menu goes off and hides,
	/// the new one comes on and shows, TransitionActive holds for the new menu's duration and its
	/// TransitionComplete is set after its complete delay.
	/// </summary>
	public class Root : Context
	{
		private readonly Property<bool> _privateNextLevelAnimationActiveProperty = new Property<bool>();
		private readonly Property<bool> _privateTransitionActiveProperty = new Property<bool>();
		private readonly Property<int> _privateCrystalsProperty = new Property<int>();
		private readonly Property<bool> _privateGalaxiesVisibleProperty = new Property<bool>();

		private Menu selectedMenu;

		public Root(IMenuModel model)
		{
			Model = model;
			MainMenu = new MainMenu(this);
			LevelMenu = new LevelMenu(this);
			GalaxyMenu = new GalaxyMenu(this);
			SuitMenu = new SuitMenu(this);
			SettingsMenu = new SettingsMenu(this);
			LoadingMenu = new LoadingMenu(this);
			GalaxiesVisible = true;
		}

		public IMenuModel Model { get; private set; }
		public MainMenu MainMenu { get; private set; }
		public LevelMenu LevelMenu { get; private set; }
		public GalaxyMenu GalaxyMenu { get; private set; }
		public SuitMenu SuitMenu { get; private set; }
		public SettingsMenu SettingsMenu { get; private set; }
		public LoadingMenu LoadingMenu { get; private set; }

		/// <summary>
		/// The menu shown before the selected one.
		/// </summary>
		public Menu PreviousMenu { get; private set; }

		public MenuViewModel ViewModel
		{
			get { return Model.ViewModel; }
		}

		public Property<bool> NextLevelAnimationActiveProperty
		{
			get { return _privateNextLevelAnimationActiveProperty; }
		}
		public bool NextLevelAnimationActive
		{
			get { return NextLevelAnimationActiveProperty.GetValue(); }
			set { NextLevelAnimationActiveProperty.SetValue(value); }
		}
		public Property<bool> TransitionActiveProperty
		{
			get { return _privateTransitionActiveProperty; }
		}
		public bool TransitionActive
		{
			get { return TransitionActiveProperty.GetValue(); }
			set { TransitionActiveProperty.SetValue(value); }
		}
		public Property<int> CrystalsProperty
		{
			get { return _privateCrystalsProperty; }
		}
		public int Crystals
		{
			get { return CrystalsProperty.GetValue(); }
			set { CrystalsProperty.SetValue(value); }
		}
		public Property<bool> GalaxiesVisibleProperty
		{
			get { return _privateGalaxiesVisibleProperty; }
		}
		public bool GalaxiesVisible
		{
			get { return GalaxiesVisibleProperty.GetValue(); }
			set { GalaxiesVisibleProperty.SetValue(value); }
		}

		/// <summary>
		/// The first menu selected comes on at once; later ones run the timed transition.
		/// </summary>
		public Menu SelectedMenu
		{
			get { return selectedMenu; }
			set
			{
				Menu fromMenu = selectedMenu;
				Menu toMenu = value;
				if (fromMenu == toMenu)
					return;

				ViewModel.CancelInvoke("TransitionEnded");
				ViewModel.CancelInvoke("TransitionCompleted");
				if (TransitionActive)
					EndTransition();
				PreviousMenu = fromMenu;
				selectedMenu = toMenu;

				if (fromMenu != null)
				{
					fromMenu.TransitionComplete = false;
					fromMenu.SetTransitionOn(false, fromMenu, toMenu);
					fromMenu.SetTransitionOff(true, fromMenu, toMenu);
					fromMenu.Visible = false;
					if (fromMenu == LevelMenu)
						LevelMenu.SetLevelsVisible(fromMenu, toMenu, false);
				}

				// The items are rebuilt first, so the transition flags below reach them.
				if (toMenu == GalaxyMenu)
					GalaxyMenu.UpdateGalaxies();
				if (toMenu == LevelMenu)
					LevelMenu.SetLevelsVisible(fromMenu, toMenu, true);
				if (toMenu == SuitMenu)
					SuitMenu.UpdateSuits();
				toMenu.TransitionComplete = false;
				toMenu.SetTransitionOff(false, fromMenu, toMenu);
				toMenu.SetTransitionOn(true, fromMenu, toMenu);
				toMenu.Visible = true;

				if (fromMenu == null)
				{
					EndTransition();
					CompleteTransition();
					return;
				}
				TransitionActive = true;
				ViewModel.Invoke("TransitionEnded", toMenu.GetTransitionDuration(fromMenu));
				ViewModel.Invoke("TransitionCompleted", toMenu.GetTransitionCompleteDelay(fromMenu));
			}
		}

		/// <summary>
		/// Called when the transition's animations have run.
		/// </summary>
		public void EndTransition()
		{
			if (PreviousMenu != null)
				PreviousMenu.SetTransitionOff(false, PreviousMenu, selectedMenu);
			selectedMenu.SetTransitionOn(false, PreviousMenu, selectedMenu);
			TransitionActive = false;
		}

		public void CompleteTransition()
		{
			selectedMenu.TransitionComplete = true;
		}
	}
}
