/*
 * Drives the level-complete screen through EZData observable properties, with a reveal sequence
 * whose steps are triggered from outside. Each revealed crystal calls back through
 * CrystalDisplayed, which advances CrystalDisplayCount and lets UpdateCrystalDisplay mark the next
 * crystal or, after the last one, add newly earned crystals to TotalCrystals. StartTMinusScore
 * adds TMinusScore to Score and sets the real TMinus aside until CompleteTMinusScore restores it,
 * shows personal bests and shows the buttons. Skip jumps every step to its end state, and private
 * flags make adding crystals, adding the bonus and showing bests happen at most once per Root
 * instance.
 */
using System;
using UnityEngine;
using EZData;

namespace Valtatro.Golf.GUI.LevelComplete
{
	public class Root: Context
	{
		private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
		private readonly Property<bool> _privateCourseCompleteProperty = new Property<bool>();
		private readonly Property<int> _privateCrystalsProperty = new Property<int>();
		private readonly Collection<Crystal> _privateCrystalList = new Collection<Crystal>(false);
		private readonly Property<int> _privateOldCrystalsProperty = new Property<int>();
		private readonly Property<int> _privateTotalCrystalsProperty = new Property<int>();
		private readonly Property<int> _privateTotalCrystalsTweenedProperty = new Property<int>();
		private readonly Property<bool> _privateTotalCrystalsTweeningProperty = new Property<bool>();
		private readonly Property<Vector3> _privateTotalCrystalsDigitPositioningProperty = new Property<Vector3>();
		private readonly Property<bool> _privateCrystalDisplayCompleteProperty = new Property<bool>();
		private readonly Property<bool> _privateDisplayNewCrystalProperty = new Property<bool>();
		private readonly Property<string> _privateTMinusTextProperty = new Property<string>();
		private readonly Property<int> _privateTMinusProperty = new Property<int>();
		private readonly Property<int> _privateTMinusTweenedProperty = new Property<int>();
		private readonly Property<string> _privateLevelNameProperty = new Property<string>();
		private readonly Property<int> _privateTMinusScoreProperty = new Property<int>();
		private readonly Property<int> _privateScoreProperty = new Property<int>();
		private readonly Property<int> _privateScoreTweenedProperty = new Property<int>();
		private readonly Property<bool> _privateSkipToEndProperty = new Property<bool>();
		private readonly Property<bool> _privateShowButtonsProperty = new Property<bool>();
		private readonly Property<bool> _privateShowNewHighscoreProperty = new Property<bool>();
		private readonly Property<bool> _privateShowNewBestTMinusProperty = new Property<bool>();

		/// <summary>
		/// Counts the crystals revealed so far and is also the CrystalList index of the next one;
		/// it only grows, and CrystalDisplayed stops advancing it once SkipToEnd is set.
		/// </summary>
		private int CrystalDisplayCount;
		/// <summary>
		/// Holds the real TMinus between StartTMinusScore, which sets TMinus to 0, and
		/// CompleteTMinusScore, which writes it back.
		/// </summary>
		private int TMinusActual;
		/// <summary>
		/// True only between those two calls; CompleteTMinusScore does nothing while it is false.
		/// </summary>
		private bool tMinusScoreStarted;
		/// <summary>
		/// Once-only guards: newCrystalsAddedToTotal, personalBestsShown and addedTMinusScore each
		/// stay true after their first use, so the Skip path and the normal path can overlap
		/// without counting anything twice.
		/// </summary>
		private bool newCrystalsAddedToTotal;
		private bool personalBestsShown;
		/// <summary>
		/// Both flags are read in this class but never written; they must be set before
		/// ShowPersonalBests runs to have any effect.
		/// </summary>
		public bool IsNewHighscore;
		public bool IsNewBestTMinus;
		private ILevelCompleteModel Model;

		private bool addedTMinusScore;

		public Root (ILevelCompleteModel model)
		{
			Model = model;

			// TMinusTweened changes rewrite the text, TotalCrystals changes recompute the digit
			// positioning, any change of TotalCrystalsTweening may complete the crystal display,
			// and ShowButtons changes may log a checkpoint.
			TMinusTweenedProperty.OnChange += UpdateTMinusText;
			TotalCrystalsProperty.OnChange += UpdateTotalCrystalsPosition;
			TotalCrystalsTweeningProperty.OnChange += OnTotalCrystalsTweening;
			ShowButtonsProperty.OnChange += OnShowButtonsChange;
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
        public Property<bool> CourseCompleteProperty
        {
            get { return _privateCourseCompleteProperty; }
        }
        public bool CourseComplete
        {
            get { return CourseCompleteProperty.GetValue(); }
            set { CourseCompleteProperty.SetValue(value); }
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
        public Property<int> OldCrystalsProperty
        {
            get { return _privateOldCrystalsProperty; }
        }
        public int OldCrystals
        {
            get { return OldCrystalsProperty.GetValue(); }
            set { OldCrystalsProperty.SetValue(value); }
        }
        public Property<int> TotalCrystalsProperty
        {
            get { return _privateTotalCrystalsProperty; }
        }
        public int TotalCrystals
        {
            get { return TotalCrystalsProperty.GetValue(); }
            set { TotalCrystalsProperty.SetValue(value); }
        }
        public Property<int> TotalCrystalsTweenedProperty
        {
            get { return _privateTotalCrystalsTweenedProperty; }
        }
        public int TotalCrystalsTweened
        {
            get { return TotalCrystalsTweenedProperty.GetValue(); }
            set { TotalCrystalsTweenedProperty.SetValue(value); }
        }
        public Property<bool> TotalCrystalsTweeningProperty
        {
            get { return _privateTotalCrystalsTweeningProperty; }
        }
        public bool TotalCrystalsTweening
        {
            get { return TotalCrystalsTweeningProperty.GetValue(); }
            set { TotalCrystalsTweeningProperty.SetValue(value); }
        }
        public Property<Vector3> TotalCrystalsDigitPositioningProperty
        {
            get { return _privateTotalCrystalsDigitPositioningProperty; }
        }
        public Vector3 TotalCrystalsDigitPositioning
        {
            get { return TotalCrystalsDigitPositioningProperty.GetValue(); }
            set { TotalCrystalsDigitPositioningProperty.SetValue(value); }
        }
        public Property<bool> CrystalDisplayCompleteProperty
        {
            get { return _privateCrystalDisplayCompleteProperty; }
        }
        public bool CrystalDisplayComplete
        {
            get { return CrystalDisplayCompleteProperty.GetValue(); }
            set { CrystalDisplayCompleteProperty.SetValue(value); }
        }
        public Property<bool> DisplayNewCrystalProperty
        {
            get { return _privateDisplayNewCrystalProperty; }
        }
        public bool DisplayNewCrystal
        {
            get { return DisplayNewCrystalProperty.GetValue(); }
            set { DisplayNewCrystalProperty.SetValue(value); }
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
        public Property<string> LevelNameProperty
        {
            get { return _privateLevelNameProperty; }
        }
        public string LevelName
        {
            get { return LevelNameProperty.GetValue(); }
            set { LevelNameProperty.SetValue(value); }
        }
        public Property<int> TMinusScoreProperty
        {
            get { return _privateTMinusScoreProperty; }
        }
        public int TMinusScore
        {
            get { return TMinusScoreProperty.GetValue(); }
            set { TMinusScoreProperty.SetValue(value); }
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
        public Property<bool> SkipToEndProperty
        {
            get { return _privateSkipToEndProperty; }
        }
        public bool SkipToEnd
        {
            get { return SkipToEndProperty.GetValue(); }
            set { SkipToEndProperty.SetValue(value); }
        }
        public Property<bool> ShowButtonsProperty
        {
            get { return _privateShowButtonsProperty; }
        }
        public bool ShowButtons
        {
            get { return ShowButtonsProperty.GetValue(); }
            set { ShowButtonsProperty.SetValue(value); }
        }
        public Property<bool> ShowNewHighscoreProperty
        {
            get { return _privateShowNewHighscoreProperty; }
        }
        public bool ShowNewHighscore
        {
            get { return ShowNewHighscoreProperty.GetValue(); }
            set { ShowNewHighscoreProperty.SetValue(value); }
        }
        public Property<bool> ShowNewBestTMinusProperty
        {
            get { return _privateShowNewBestTMinusProperty; }
        }
        public bool ShowNewBestTMinus
        {
            get { return ShowNewBestTMinusProperty.GetValue(); }
            set { ShowNewBestTMinusProperty.SetValue(value); }
        }

		public void Next()
		{
			// The checkpoint name is built from the current level's scene name and is logged
			// before the model loads the next level.
			AnalyticsManager.Instance.LogCheckpoint("ask_level_end_next_" + LevelManager.Instance.CurrentLevel.Level.SceneName);
			Model.LoadNextLevel();
		}

		public void Menu()
		{
			Model.Menu();
		}

		public void Retry()
		{
			Model.Retry();
		}

		public void StartTMinusScore()
		{
			// After Skip the bonus is already in Score and TMinus is final, so a later start is
			// ignored.
			if(SkipToEnd)
				return;

			// TMinus is zeroed here and restored from TMinusActual by CompleteTMinusScore; the
			// bonus goes into Score at this point, not at completion.
			TMinusActual = TMinus;

			TMinus = 0;

			AddTMinusScore();

			tMinusScoreStarted = true;

			// With TMinusActual at 0 there is nothing waiting to be restored, so completion runs
			// straight away.
			if(TMinusActual == 0)
			{
				CompleteTMinusScore();
			}
		}

		public void CompleteTMinusScore()
		{
			// Does nothing unless StartTMinusScore ran and completion has not happened yet, so a
			// call from Skip before the count started leaves TMinus as it was.
			if(!tMinusScoreStarted)
				return;

			TMinus = TMinusActual;
			TMinusTweened = TMinusActual;

			// The explicit call refreshes TMinusText whether or not setting TMinusTweened raised
			// OnChange.
			UpdateTMinusText();

			tMinusScoreStarted = false;
			
			ShowPersonalBests();

			ShowButtons = true;
		}

		public void CrystalDisplayed()
		{
			// After Skip every crystal is already in its final state, so late callbacks from
			// crystals are ignored.
			if( SkipToEnd )
				return;

			CrystalDisplayCount++;

			UpdateCrystalDisplay();
		}

		public void UpdateTMinusText()
		{
			var tMinusTimeSpan = new TimeSpan((long) TMinusTweened*TimeSpan.TicksPerSecond);
			this.TMinusText = string.Format("{0}:{1:00}", tMinusTimeSpan.Minutes, tMinusTimeSpan.Seconds);
		}

		/// <summary>
		/// Example with Crystals 3 and OldCrystals 1: calls with count 0, 1 and 2 mark those
		/// crystals, and at count 3 two new crystals are added to TotalCrystals while completion is
		/// left to OnTotalCrystalsTweening. With no new crystals, completion is set here instead.
		/// Count 0 is reached only by a direct call, because CrystalDisplayed increments before
		/// calling.
		/// </summary>
		public void UpdateCrystalDisplay()
		{
			if(CrystalDisplayCount >= Crystals)
			{
				var newCrystals = Math.Max(Crystals - OldCrystals, 0);

				if(newCrystals > 0)
				{
					AddNewCrystals();
				}
				else
				{
					CrystalDisplayComplete = true;
				}

				return;
			}

			var crystal = CrystalList.GetItem(CrystalDisplayCount);

			// Setting false first means two new crystals in a row still produce a false-then-true
			// change rather than the same value twice.
			DisplayNewCrystal = false;

			// DisplayNewCrystal depends on the State the crystal had before this step; State is
			// then set to 2.
			DisplayNewCrystal = crystal.State == 0;

			crystal.State = 2;
		}

		public void UpdateTotalCrystalsPosition()
		{
			// Uses the length of the decimal string, so 125 gives (3, 3, 3) and a negative total
			// also counts its minus sign.
			var digits = TotalCrystals.ToString().Length;

			TotalCrystalsDigitPositioning = new Vector3(digits, digits, digits);
		}

		public void Skip()
		{
			// Ignored once skipped or once the buttons are up, when the normal sequence has
			// already reached its end.
			if(SkipToEnd || ShowButtons)
				return;

			SkipToEnd = true;

			// Loops to Crystals rather than CrystalList.Count, so the list must hold at least
			// Crystals items; each crystal gets SkipToEnd before its final State of 2.
			for(var i = 0; i < Crystals; i++)
			{
				CrystalList.GetItem(i).SkipToEnd = true;
				CrystalList.GetItem(i).State = 2;
			}

			AddNewCrystals();

			CrystalDisplayComplete = true;

			// The bonus is added before ScoreTweened is copied from Score, so the shown score
			// includes it; if StartTMinusScore already added it, the guard stops a second
			// addition.
			AddTMinusScore();
			
			ScoreTweened = Score;

			// Bests are shown here because CompleteTMinusScore does nothing when the count never
			// started; when it did start, that method's own ShowPersonalBests call becomes a
			// no-op.
			ShowPersonalBests();
			
			CompleteTMinusScore();

			// Set explicitly for the same reason, because CompleteTMinusScore may have returned
			// early.
			ShowButtons = true;
		}

		/// <summary>
		/// When both bests are set, ShowPersonalBests shows only the best TMinus, and this hands
		/// over to the highscore display; with only a new highscore it does nothing.
		/// </summary>
		public void NewBestTMinusFinished()
		{
			if (IsNewHighscore)
			{
				ShowNewBestTMinus = false;
				ShowNewHighscore = true;
			}
		}

		private void AddNewCrystals()
		{
			// Math.Max stops a Crystals value below OldCrystals from subtracting from the total:
			// Crystals 2 and OldCrystals 3 add nothing.
			var newCrystals = Math.Max(Crystals - OldCrystals, 0);

			if(newCrystals > 0 && !newCrystalsAddedToTotal)
			{
				TotalCrystals += newCrystals;
				newCrystalsAddedToTotal = true;
			}
		}

		private void ShowPersonalBests()
		{
			if(personalBestsShown)
				return;

			personalBestsShown = true;

			// The best TMinus wins when both are new; NewBestTMinusFinished shows the highscore
			// after it.
			if (IsNewBestTMinus)
			{
				ShowNewBestTMinus = true;
			}
			else if(IsNewHighscore)
			{
				ShowNewHighscore = true;
			}
		}

		private void AddTMinusScore()
		{
			// Runs once per Root even though StartTMinusScore and Skip both call it.
			if(addedTMinusScore) return;

			addedTMinusScore = true;

			Score += TMinusScore;
		}

		/// <summary>
		/// Without Skip, crystal display completes when the total tween stops after every crystal
		/// has been revealed.
		/// </summary>
		private void OnTotalCrystalsTweening()
		{
			if(!TotalCrystalsTweening && CrystalDisplayCount >= Crystals) {
				CrystalDisplayComplete = true;
			}
		}

		private void OnShowButtonsChange()
		{
			// ShowButtons becomes true in CompleteTMinusScore and Skip, so the checkpoint is
			// logged from either path.
			if(ShowButtons) {
				AnalyticsManager.Instance.LogCheckpoint("ask_level_end_" + LevelManager.Instance.CurrentLevel.Level.SceneName);
			}
		}
	}
}
