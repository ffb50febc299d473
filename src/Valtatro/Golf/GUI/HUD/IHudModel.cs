namespace Valtatro.Golf.GUI.HUD
{
	/// <summary>
	/// What the HUD's buttons ask of the game. RemoveAds may return null when nothing is asked.
	/// </summary>
	public interface IHudModel
	{
		void Pause();
		void Resume();
		void SuitMenu();
		void Menu();
		IapResponder RemoveAds();
	}
}
