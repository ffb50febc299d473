/*
 * Holds one galaxy's saved player progress: its id, its unlock flag and its per-level records,
 * which it writes to and reads from JSON through LitJson. Galaxy and Score are recomputed on each
 * read: Galaxy looks the id up in the level manager, and Score walks the level records. FromJson
 * builds a new level list each time, so loading replaces any earlier records instead of merging
 * with them.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class PlayerGalaxy
{
	public string GalaxyId;
	public List<PlayerLevel> PlayerLevels;
	public bool Unlocked = false;

	public Galaxy Galaxy
	{
		get { return LevelManager.Instance.GetGalaxy(GalaxyId); }
	}

	public bool IsLastLevel(PlayerLevel level)
	{
		// No level counts as last in an empty list, nor a level that is not in the list.
		int last = PlayerLevels.Count - 1;
		return last >= 0 && PlayerLevels.IndexOf(level) == last;
	}

	// Sums the results of every level that has a best score.
	public GalaxyScore Score
	{
		get
		{
            GalaxyScore galaxyScore = new GalaxyScore();
            // The id comes from the level manager's galaxy lookup, not straight from the GalaxyId
            // field.
            galaxyScore.GalaxyId = Galaxy.Id;

            foreach (PlayerLevel playerLevel in PlayerLevels)
            {
                if (playerLevel.BestScore == null)
                    continue;
 
                galaxyScore.Crystals += playerLevel.Crystals;
                galaxyScore.Score += playerLevel.BestScore.Score;

                // Play time counts every recorded attempt of a scored level, not only the best
                // one.
                foreach (LevelScore levelScore in playerLevel.Scores)
                    galaxyScore.PlayTimeSec += levelScore.PlayTimeMs/1000;
            }
 
            return galaxyScore;
		}
	}

    #region Serialization (JSON)

	public void ToJson(JsonWriter writer)
	{
        writer.WriteObjectStart();
        writer.WritePropertyName("GalaxyId");
        writer.Write(GalaxyId);
        writer.WritePropertyName("Unlocked");
        writer.Write(Unlocked);
        
        writer.WritePropertyName("Levels");
        writer.WriteArrayStart();

        foreach (PlayerLevel level in PlayerLevels)
        {
            level.ToJson(writer);
        }

        writer.WriteArrayEnd();
        writer.WriteObjectEnd();
	}

	public void FromJson(JsonData data)
	{
        PlayerLevels = new List<PlayerLevel>();

        GalaxyId = (string) data["GalaxyId"];
        // A missing or null Unlocked keeps the current value, which is false on a new instance.
        if(data.ContainsKey("Unlocked") && data["Unlocked"] != null)
            Unlocked = (bool) data["Unlocked"];

        // Without a Levels array, the galaxy loads with an empty list rather than null.
        JsonData levelsData = data.ContainsKey("Levels") ? data["Levels"] : null;
        if(levelsData != null && levelsData.IsArray)
            for(int i=0; i<levelsData.Count; i++)
            {
                JsonData levelData = levelsData[i];
                PlayerLevel level = new PlayerLevel();
                level.FromJson(levelData);
                PlayerLevels.Add(level);
            }
	}

    #endregion
}
