using LitJson;

/// <summary>
/// One finished run of a level.
/// </summary>
public class LevelScore
{
	public int Score;
	public int TMinus;
	public int PlayTimeMs;

	/// <summary>
	/// Below zero when this run ranks ahead of other: a higher score first, then more T-minus.
	/// </summary>
	public int CompareTo(LevelScore other)
	{
		if (Score != other.Score)
			return other.Score.CompareTo(Score);
		return other.TMinus.CompareTo(TMinus);
	}

	public void ToJson(JsonWriter writer)
	{
		writer.WriteObjectStart();
		writer.WritePropertyName("Score");
		writer.Write(Score);
		writer.WritePropertyName("TMinus");
		writer.Write(TMinus);
		writer.WritePropertyName("PlayTimeMs");
		writer.Write(PlayTimeMs);
		writer.WriteObjectEnd();
	}

	public void FromJson(JsonData data)
	{
		Score = (int)data["Score"];
		TMinus = (int)data["TMinus"];
		PlayTimeMs = (int)data["PlayTimeMs"];
	}
}
