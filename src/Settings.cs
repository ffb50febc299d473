using System.Text;
using LitJson;

/// <summary>
/// The player's settings; Quality holds a Quality.Level.
/// </summary>
public class Settings : JsonSerializable
{
	public int Quality = (int)global::Quality.Level.Auto;

	public string ToJson()
	{
		StringBuilder sb = new StringBuilder();
		JsonWriter writer = new JsonWriter(sb);
		writer.WriteObjectStart();
		writer.WritePropertyName("Quality");
		writer.Write(Quality);
		writer.WriteObjectEnd();
		return sb.ToString();
	}

	public void FromJson(string json)
	{
		JsonData data = JsonMapper.ToObject(json);
		if (data["Quality"] != null)
			Quality = (int)data["Quality"];
	}
}
