/*
 * Records by id whether one suit is unlocked, and writes that pair to and reads it from JSON; Suit
 * resolves the id through the level manager.
 */
using LitJson;

public class PlayerSuit
{
	public string SuitId;
	public bool Unlocked;

	public Suit Suit
	{
		get { return LevelManager.Instance.GetSuit(SuitId); }
	}

    #region Serialization (JSON)

	public void ToJson(JsonWriter writer)
	{
        writer.WriteObjectStart();
        writer.WritePropertyName("SuitId");
        writer.Write(SuitId);
        writer.WritePropertyName("Unlocked");
        writer.Write(Unlocked);
        writer.WriteObjectEnd();
	}
    
    public void FromJson(JsonData data)
    {
        SuitId = (string) data["SuitId"];
        // A missing or null Unlocked leaves the flag unchanged.
        if(data.ContainsKey("Unlocked") && data["Unlocked"] != null)
            Unlocked = (bool) data["Unlocked"];
    }

    #endregion
}
