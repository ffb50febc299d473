/*
 * Keeps one level's saved progress: its id, its recorded scores and its crystal count, with JSON
 * read and write through LitJson. BestScore and BestTMinus are recomputed from Scores on every
 * read, so Scores must be loaded or assigned first. The JSON methods neither write nor read
 * Locked.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class PlayerLevel
{
	public string LevelId;
	public bool Locked;
	public List<LevelScore> Scores;
    public int Crystals;

	public Level Level
	{
        get { return LevelManager.Instance.GetLevel(LevelId); }
	}

	public LevelScore BestScore
	{
        get { return findBestScore(); }
	}

	public LevelScore BestTMinus
	{
		get { return findBestTMinus(); }
	}

    #region Serialization (JSON)
    public void ToJson(JsonWriter writer)
    {
        writer.WriteObjectStart();
        writer.WritePropertyName("LevelId");
        writer.Write(LevelId);

        writer.WritePropertyName("Scores");
        writer.WriteArrayStart();
        foreach (LevelScore levelScore in Scores)
        {
            levelScore.ToJson(writer);
        }
        writer.WriteArrayEnd();
 
        writer.WritePropertyName("Crystals");
        writer.Write(Crystals);

        writer.WriteObjectEnd();
    }

    public void FromJson(JsonData data)
    {
        Scores = new List<LevelScore>();

        LevelId = (string)data["LevelId"];
 
        JsonData scoreData = data.ContainsKey("Scores") ? data["Scores"] : null;
        if (scoreData != null && scoreData.IsArray)
        {
            for (int i = 0; i < scoreData.Count; i++)
            {
                JsonData levelScoreData = scoreData[i];
                LevelScore levelScore = new LevelScore();
                levelScore.FromJson(levelScoreData);
                Scores.Add(levelScore);
            }
        }

        // When the key is absent or null, Crystals keeps its current value, which is zero on a new
        // instance.
        JsonData crystalData = data.ContainsKey("Crystals") ? data["Crystals"] : null;
        if(crystalData != null)
            Crystals = (int)data["Crystals"];
    }
    #endregion

	private LevelScore findBestScore()
	{
		LevelScore best = null;
		foreach(LevelScore score in Scores)
		{
			// The first score seeds the best, and a later one replaces it only if CompareTo orders
			// it earlier, so ties keep the earlier entry; with no scores the result is null.
			if(best == null)
               best = score;
			else if(score.CompareTo(best) < 0)
				best = score;
		}
		return best;
	}

	private LevelScore findBestTMinus()
	{
		LevelScore best = null;
		foreach(LevelScore score in Scores)
		{
			// Scores without a positive TMinus are skipped, and among the rest the largest wins,
			// with ties keeping the first.
			if(score.TMinus <= 0)
				continue;
			if(best == null)
				best = score;
			else if(score.TMinus > best.TMinus)
				best = score;
		}
		return best;
	}

}
