using System.Collections.Generic;

namespace Valtatro.Golf.GUI.Menu
{
	/// <summary>
	/// What the menus ask of the game: the player's galaxies, levels and suits, and purchases.
	/// </summary>
	public interface IMenuModel
	{
		MenuViewModel ViewModel { get; }
		List<Galaxy> GetGalaxies();
		string GetCurrentGalaxyId();
		void SelectGalaxy(string galaxyId);
		void UnlockGalaxy(string galaxyId);
		Suit GetSuitToUnlock(string galaxyId);
		void WearSuit(string suitId);
		List<Level> GetLevels();
		string GetCurrentLevelId();
		void SelectLevel(string levelId);
		IapResponder RestorePurchases();
		IapResponder RemoveAds();
	}
}
