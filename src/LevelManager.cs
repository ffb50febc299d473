using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// Holds the galaxy, level and suit definitions set in the scene and the player's progress, which
/// is saved through SaveManager and read back at Awake. Loading a level or the menu raises Loading
/// first.
/// </summary>
public class LevelManager : Singleton<LevelManager>, JsonSerializable
{
	public const string SaveKey = "progress";

	public Galaxy[] Galaxies;
	public Suit[] Suits;
	public string MenuSceneName = "Menu";

	public List<PlayerGalaxy> PlayerGalaxies;
	public List<PlayerSuit> PlayerSuits;
	public string CurrentGalaxyId;
	public string CurrentLevelId;
	public string SuitId;

	/// <summary>
	/// Set when the menu is loaded to open on the suit menu; the menu clears it.
	/// </summary>
	public static bool SuitMenuRequested;

	public event EventHandler Loading;

	void Awake()
	{
		// A new player starts with the first galaxy and the suits that are not locked by default;
		// saved records replace these.
		PlayerGalaxies = new List<PlayerGalaxy>();
		for (int i = 0; i < Galaxies.Length; i++)
		{
			PlayerGalaxy playerGalaxy = new PlayerGalaxy();
			playerGalaxy.GalaxyId = Galaxies[i].Id;
			playerGalaxy.Unlocked = i == 0;
			playerGalaxy.PlayerLevels = new List<PlayerLevel>();
			foreach (Level level in Galaxies[i].Levels)
			{
				PlayerLevel playerLevel = new PlayerLevel();
				playerLevel.LevelId = level.Id;
				playerLevel.Scores = new List<LevelScore>();
				playerGalaxy.PlayerLevels.Add(playerLevel);
			}
			PlayerGalaxies.Add(playerGalaxy);
		}

		PlayerSuits = new List<PlayerSuit>();
		foreach (Suit suit in Suits)
		{
			PlayerSuit playerSuit = new PlayerSuit();
			playerSuit.SuitId = suit.Id;
			playerSuit.Unlocked = !suit.DefaultLocked;
			PlayerSuits.Add(playerSuit);
			if (SuitId == null && playerSuit.Unlocked)
				SuitId = suit.Id;
		}

		CurrentGalaxyId = Galaxies[0].Id;
		CurrentLevelId = Galaxies[0].Levels[0].Id;

		SaveManager.Instance.Load(SaveKey, this);
	}

	public Galaxy GetGalaxy(string id)
	{
		return Array.Find(Galaxies, galaxy => galaxy.Id == id);
	}

	public Level GetLevel(string id)
	{
		foreach (Galaxy galaxy in Galaxies)
		{
			Level level = Array.Find(galaxy.Levels, l => l.Id == id);
			if (level != null)
				return level;
		}
		return null;
	}

	public Suit GetSuit(string id)
	{
		return Array.Find(Suits, suit => suit.Id == id);
	}

	public PlayerGalaxy GetPlayerGalaxy(string galaxyId)
	{
		return PlayerGalaxies.Find(playerGalaxy => playerGalaxy.GalaxyId == galaxyId);
	}

	/// <summary>
	/// The galaxy record that holds the level.
	/// </summary>
	public PlayerGalaxy GetPlayerGalaxyOfLevel(string levelId)
	{
		return PlayerGalaxies.Find(playerGalaxy => playerGalaxy.PlayerLevels.Exists(playerLevel => playerLevel.LevelId == levelId));
	}

	public PlayerLevel GetPlayerLevel(string levelId)
	{
		PlayerGalaxy playerGalaxy = GetPlayerGalaxyOfLevel(levelId);
		return playerGalaxy == null ? null : playerGalaxy.PlayerLevels.Find(playerLevel => playerLevel.LevelId == levelId);
	}

	public PlayerSuit GetPlayerSuit(string suitId)
	{
		return PlayerSuits.Find(playerSuit => playerSuit.SuitId == suitId);
	}

	/// <summary>
	/// The suit the player wears.
	/// </summary>
	public Suit Suit
	{
		get { return GetSuit(SuitId); }
	}

	public PlayerGalaxy CurrentGalaxy
	{
		get { return GetPlayerGalaxy(CurrentGalaxyId); }
	}

	public PlayerLevel CurrentLevel
	{
		get { return GetPlayerLevel(CurrentLevelId); }
	}

	/// <summary>
	/// The crystals held over all levels.
	/// </summary>
	public int Crystals
	{
		get
		{
			int crystals = 0;
			foreach (PlayerGalaxy playerGalaxy in PlayerGalaxies)
				foreach (PlayerLevel playerLevel in playerGalaxy.PlayerLevels)
					crystals += playerLevel.Crystals;
			return crystals;
		}
	}

	/// <summary>
	/// Unlocks the galaxy and the suit it grants.
	/// </summary>
	public void UnlockGalaxy(string galaxyId)
	{
		GetPlayerGalaxy(galaxyId).Unlocked = true;
		Suit suit = GetGalaxy(galaxyId).Suit;
		if (suit != null)
			GetPlayerSuit(suit.Id).Unlocked = true;
		Save();
	}

	/// <summary>
	/// A locked suit is not worn.
	/// </summary>
	public void WearSuit(string suitId)
	{
		PlayerSuit playerSuit = GetPlayerSuit(suitId);
		if (playerSuit == null || !playerSuit.Unlocked)
			return;
		SuitId = suitId;
		Save();
	}

	/// <summary>
	/// The current level moves to the galaxy's first level unless it is already one of its levels.
	/// </summary>
	public void SelectGalaxy(string galaxyId)
	{
		CurrentGalaxyId = galaxyId;
		if (GetPlayerGalaxyOfLevel(CurrentLevelId) != CurrentGalaxy)
			CurrentLevelId = CurrentGalaxy.PlayerLevels[0].LevelId;
		Save();
	}

	public void SelectLevel(string levelId)
	{
		CurrentLevelId = levelId;
		Save();
	}

	public void LoadLevel(string levelId)
	{
		CurrentLevelId = levelId;
		CurrentGalaxyId = GetPlayerGalaxyOfLevel(levelId).GalaxyId;
		Save();
		Load(GetLevel(levelId).SceneName);
	}

	public void LoadMenu()
	{
		Load(MenuSceneName);
	}

	private void Load(string sceneName)
	{
		if (Loading != null)
			Loading(this, EventArgs.Empty);
		Application.LoadLevel(sceneName);
	}

	public void Save()
	{
		SaveManager.Instance.Save(SaveKey, this);
	}

	#region Serialization (JSON)

	public string ToJson()
	{
		StringBuilder sb = new StringBuilder();
		JsonWriter writer = new JsonWriter(sb);
		writer.WriteObjectStart();
		writer.WritePropertyName("Galaxies");
		writer.WriteArrayStart();
		foreach (PlayerGalaxy playerGalaxy in PlayerGalaxies)
			playerGalaxy.ToJson(writer);
		writer.WriteArrayEnd();
		writer.WritePropertyName("Suits");
		writer.WriteArrayStart();
		foreach (PlayerSuit playerSuit in PlayerSuits)
			playerSuit.ToJson(writer);
		writer.WriteArrayEnd();
		writer.WritePropertyName("CurrentGalaxyId");
		writer.Write(CurrentGalaxyId);
		writer.WritePropertyName("CurrentLevelId");
		writer.Write(CurrentLevelId);
		writer.WritePropertyName("SuitId");
		writer.Write(SuitId);
		writer.WriteObjectEnd();
		return sb.ToString();
	}

	/// <summary>
	/// Saved records replace the new player's records of the same id; records of galaxies or suits
	/// no longer defined are dropped.
	/// </summary>
	public void FromJson(string json)
	{
		JsonData data = JsonMapper.ToObject(json);

		JsonData galaxiesData = data["Galaxies"];
		for (int i = 0; i < galaxiesData.Count; i++)
		{
			PlayerGalaxy saved = new PlayerGalaxy();
			saved.FromJson(galaxiesData[i]);
			int index = PlayerGalaxies.FindIndex(playerGalaxy => playerGalaxy.GalaxyId == saved.GalaxyId);
			if (index >= 0)
				PlayerGalaxies[index] = saved;
		}

		JsonData suitsData = data["Suits"];
		for (int i = 0; i < suitsData.Count; i++)
		{
			PlayerSuit saved = new PlayerSuit();
			saved.FromJson(suitsData[i]);
			int index = PlayerSuits.FindIndex(playerSuit => playerSuit.SuitId == saved.SuitId);
			if (index >= 0)
				PlayerSuits[index] = saved;
		}

		CurrentGalaxyId = (string)data["CurrentGalaxyId"];
		CurrentLevelId = (string)data["CurrentLevelId"];
		if (data.ContainsKey("SuitId") && data["SuitId"] != null)
			SuitId = (string)data["SuitId"];
	}

	#endregion
}
