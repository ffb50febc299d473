namespace Valtatro.Golf.GUI.LevelComplete
{
	/// <summary>
	/// What the level-complete screen's buttons ask of the game.
	/// </summary>
	public interface ILevelCompleteModel
	{
		void LoadNextLevel();
		void Menu();
		void Retry();
	}
}
