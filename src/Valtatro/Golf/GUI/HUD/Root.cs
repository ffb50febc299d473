/*
 * View model for the in-game HUD, built on EZData observable properties that bound views can
 * observe. Each value has a Property field, a ...Property accessor and a plain wrapper that reads
 * or sets it. The constructor subscribes to the tweened score and timer properties, so every
 * change rewrites ScoreFormatted and TMinusText, while commands such as Pause, Menu and RemoveAds
 * go to the IHudModel passed in. The owner has to call UpdateCrystalStates to push Crystals and
 * ActiveCrystals into the per-slot Crystal contexts.
 */
using System;
using UnityEngine;
using EZData;

namespace Valtatro.Golf.GUI.HUD
{
	public class Root: Context
	{
		private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
		private readonly Property<bool> _privatePausedProperty = new Property<bool>();
		private readonly Property<int> _privateCoinsProperty = new Property<int>();
		private readonly Property<int> _privateScoreProperty = new Property<int>();
		private readonly Property<int> _privateScoreTweenedProperty = new Property<int>();
		private readonly Property<string> _privateScoreFormattedProperty = new Property<string>();
		private readonly Property<int> _privateActiveCrystalsProperty = new Property<int>();
		private readonly Property<int> _privateCrystalsProperty = new Property<int>();
		/// <summary>
		/// Its Count decides how many slots UpdateCrystalStates updates.
		/// </summary>
		private readonly Collection<Crystal> _privateCrystalList = new Collection<Crystal>(false);
		private readonly Property<string> _privateTMinusTextProperty = new Property<string>();
		private readonly Property<int> _privateTMinusProperty = new Property<int>();
		private readonly Property<int> _privateTMinusTweenedProperty = new Property<int>();
		private readonly Property<bool> _privateTMinusTweeningProperty = new Property<bool>();
		private readonly Property<float> _privateFramerateProperty = new Property<float>();
        private readonly Property<bool> _privateSuitButtonVisibleProperty = new Property<bool>();
        private readonly Property<bool> _privateRemoveAdsVisibleProperty = new Property<bool>();

        private readonly Property<string> _privateLevelNameProperty = new Property<string>();
        private readonly Property<bool> _privateLevelNameVisibleProperty = new Property<bool>();

        private readonly Property<bool> _privateRemoveAdsLoadingProperty = new Property<bool>();

		/// <summary>
		/// Receives every command method below; the constructor stores it without a null check, so
		/// a null model fails only when a command is called.
		/// </summary>
		private IHudModel Model;

		public Root (IHudModel model)
		{
			Model = model;

			// The raw Score and TMinus are not subscribed; the text follows only the Tweened
			// copies, so whatever sets those drives the display.
			this.ScoreTweenedProperty.OnChange += UpdateScore;
			this.TMinusTweenedProperty.OnChange += UpdateTMinus;
        }
        public Property<bool> VisibleProperty
        {
            get { return _privateVisibleProperty; }
        }
        public bool Visible
        {
            get { return VisibleProperty.GetValue(); }
            set { VisibleProperty.SetValue(value); }
        }
        public Property<bool> PausedProperty
        {
            get { return _privatePausedProperty; }
        }
        public bool Paused
        {
            get { return PausedProperty.GetValue(); }
            set { PausedProperty.SetValue(value); }
        }
        public Property<int> CoinsProperty
        {
            get { return _privateCoinsProperty; }
        }
        public int Coins
        {
            get { return CoinsProperty.GetValue(); }
            set { CoinsProperty.SetValue(value); }
        }
        public Property<int> ScoreProperty
        {
            get { return _privateScoreProperty; }
        }
        public int Score
        {
            get { return ScoreProperty.GetValue(); }
            set { ScoreProperty.SetValue(value); }
        }
        public Property<int> ScoreTweenedProperty
        {
            get { return _privateScoreTweenedProperty; }
        }
        public int ScoreTweened
        {
            get { return ScoreTweenedProperty.GetValue(); }
            set { ScoreTweenedProperty.SetValue(value); }
        }
        public Property<string> ScoreFormattedProperty
        {
            get { return _privateScoreFormattedProperty; }
        }
        public string ScoreFormatted
        {
            get { return ScoreFormattedProperty.GetValue(); }
            set { ScoreFormattedProperty.SetValue(value); }
        }
        public Property<int> ActiveCrystalsProperty
        {
            get { return _privateActiveCrystalsProperty; }
        }
        public int ActiveCrystals
        {
            get { return ActiveCrystalsProperty.GetValue(); }
            set { ActiveCrystalsProperty.SetValue(value); }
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
        public Collection<Crystal> CrystalList
        {
            get { return _privateCrystalList; }
        }
        public Property<string> TMinusTextProperty
        {
            get { return _privateTMinusTextProperty; }
        }
        public string TMinusText
        {
            get { return TMinusTextProperty.GetValue(); }
            set { TMinusTextProperty.SetValue(value); }
        }
        public Property<int> TMinusProperty
        {
            get { return _privateTMinusProperty; }
        }
        public int TMinus
        {
            get { return TMinusProperty.GetValue(); }
            set { TMinusProperty.SetValue(value); }
        }
        public Property<int> TMinusTweenedProperty
        {
            get { return _privateTMinusTweenedProperty; }
        }
        public int TMinusTweened
        {
            get { return TMinusTweenedProperty.GetValue(); }
            set { TMinusTweenedProperty.SetValue(value); }
        }
        public Property<bool> TMinusTweeningProperty
        {
            get { return _privateTMinusTweeningProperty; }
        }
        public bool TMinusTweening
        {
            get { return TMinusTweeningProperty.GetValue(); }
            set { TMinusTweeningProperty.SetValue(value); }
        }
        public Property<float> FramerateProperty
        {
            get { return _privateFramerateProperty; }
        }
        public float Framerate
        {
            get { return FramerateProperty.GetValue(); }
            set { FramerateProperty.SetValue(value); }
        }
        public Property<bool> SuitButtonVisibleProperty
        {
            get { return _privateSuitButtonVisibleProperty; }
        }
        public bool SuitButtonVisible
        {
            get { return SuitButtonVisibleProperty.GetValue(); }
            set { SuitButtonVisibleProperty.SetValue(value); }
        }
        public Property<bool> RemoveAdsVisibleProperty
        {
            get { return _privateRemoveAdsVisibleProperty; }
        }
        public bool RemoveAdsVisible
        {
            get { return RemoveAdsVisibleProperty.GetValue(); }
            set { RemoveAdsVisibleProperty.SetValue(value); }
        }
        public Property<string> LevelNameProperty
        {
            get { return _privateLevelNameProperty; }
        }
        public string LevelName
        {
            get { return LevelNameProperty.GetValue(); }
            set { LevelNameProperty.SetValue(value); }
        }
        public Property<bool> LevelNameVisibleProperty
        {
            get { return _privateLevelNameVisibleProperty; }
        }
        public bool LevelNameVisible
        {
            get { return LevelNameVisibleProperty.GetValue(); }
            set { LevelNameVisibleProperty.SetValue(value); }
        }
        public Property<bool> RemoveAdsLoadingProperty
        {
            get { return _privateRemoveAdsLoadingProperty; }
        }
        public bool RemoveAdsLoading
        {
            get { return RemoveAdsLoadingProperty.GetValue(); }
            set { RemoveAdsLoadingProperty.SetValue(value); }
        }

		/// <summary>
		/// Command methods pass straight through to Model without checking any HUD state such as
		/// Paused.
		/// </summary>
		public void Pause()
		{
			Model.Pause();
		}

		public void Resume()
		{
			Model.Resume();
		}

        public void SuitMenu()
        {
            Model.SuitMenu();
        }

        public void Menu()
        {
            Model.Menu();
        }

		/// <summary>
		/// Each slot's state depends only on its index; the list is not resized to match Crystals,
		/// so slots at or beyond both counts become Empty.
		/// </summary>
		public void UpdateCrystalStates()
		{
			for(var i = 0; i < CrystalList.Count; i++)
			{
				// The cast stores the enum as an int because Crystal.State is an int property.
				CrystalList.GetItem(i).State = (int) GetCrystalState(i);
			}
		}

		/// <summary>
		/// TMinusTweened is in whole seconds. For example, 125 gives "2:05".
		/// </summary>
		public void UpdateTMinus()
		{
			// TimeSpan.Minutes drops whole hours, so 3725 seconds also shows "2:05"; a negative
			// value gives negative parts, so -125 shows "-2:-05".
			var tMinusTimeSpan = new TimeSpan((long) TMinusTweened*TimeSpan.TicksPerSecond);
			this.TMinusText = string.Format("{0}:{1:00}", tMinusTimeSpan.Minutes, tMinusTimeSpan.Seconds);
		}

		/// <summary>
		/// Pads the score to four characters with leading zeros in the [606060] color and the
		/// digits in [FFFFFF]: 42 gives "[606060]00[FFFFFF]42", while 12345 needs no padding and
		/// gives "[FFFFFF]12345". The length counts a minus sign, so -5 gets two padding zeros.
		/// </summary>
		public void UpdateScore()
		{
			var score = ScoreTweened;

			var formatted = string.Empty;

			var size = 4;
			// Whenever padding is positive, padding plus the length of the digits appended below
			// comes to exactly four.
			var padding = size - score.ToString().Length;

			if(padding > 0)
			{
				formatted += "[606060]";
			}

			for(var i = 0; i < padding; i++)
			{
				formatted += "0";
			}

			// The [FFFFFF] tag is always added, even when there is no padding.
			formatted += "[FFFFFF]";
			formatted += score.ToString();

			ScoreFormatted = formatted;
		}

		public void RemoveAds()
		{
			var removeAds = Model.RemoveAds();

			// A null result means there is no pending operation to wait for, so the loading flag
			// stays as it was; otherwise RemoveAdsLoading stays true until that operation raises
			// Complete.
			if(removeAds != null)
			{
				RemoveAdsLoading = true;

				// Each call that gets a non-null result subscribes to that result's Complete; the
				// handler only clears the flag.
				removeAds.Complete += RemoveAdsComplete;
			}
		}

		private void RemoveAdsComplete()
		{
			RemoveAdsLoading = false;
		}

		/// <summary>
		/// Active takes precedence over Inactive: with ActiveCrystals 1 and Crystals 2, index 0 is
		/// Active, index 1 is Inactive and index 2 is Empty.
		/// </summary>
		private CrystalState GetCrystalState(int i)
		{
			if(ActiveCrystals > i) 
				return CrystalState.Active;

			if(Crystals > i) 
				return CrystalState.Inactive;

			return CrystalState.Empty;
		}
	}
}
