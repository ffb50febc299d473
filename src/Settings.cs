/*
 * Turns the player's settings into a JSON object with Quality and AdsRemoved keys through LitJson,
 * and back. FromJson only overwrites a field whose key is present, so a save without a key keeps
 * that field's default.
 */
using System.Text;
using LitJson;

/// <summary>
/// The player's settings; Quality holds a Quality.Level. AdsRemoved records a paid Remove ads.
/// </summary>
public class Settings : JsonSerializable
{
	/// <summary>
	/// Defaults to Auto, -1, until a saved value replaces it.
	/// </summary>
	public int Quality = (int)global::Quality.Level.Auto;
	public bool AdsRemoved;

	public string ToJson()
	{
		StringBuilder sb = new StringBuilder();
		JsonWriter writer = new JsonWriter(sb);
		writer.WriteObjectStart();
		writer.WritePropertyName("Quality");
		writer.Write(Quality);
		writer.WritePropertyName("AdsRemoved");
		writer.Write(AdsRemoved);
		writer.WriteObjectEnd();
		return sb.ToString();
	}

	public void FromJson(string json)
	{
		JsonData data = JsonMapper.ToObject(json);
		// A null Quality entry is skipped, keeping the current value.
		if (data.ContainsKey("Quality") && data["Quality"] != null)
			Quality = (int)data["Quality"];
		if (data.ContainsKey("AdsRemoved"))
			AdsRemoved = (bool)data["AdsRemoved"];
	}
}
