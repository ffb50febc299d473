using LitJson;

/// <summary>
/// The game's remote configuration: one section per key.
/// </summary>
public class Config : JsonSerializable
{
	private JsonData data;

	public string ToJson()
	{
		return data.ToJson();
	}

	public void FromJson(string json)
	{
		data = JsonMapper.ToObject(json);
	}

	/// <summary>
	/// Hands the section under key to target; without that section target is left as it is.
	/// </summary>
	public void Load(string key, JsonSerializable target)
	{
		if (data.ContainsKey(key))
			target.FromJson(data[key].ToJson());
	}
}
