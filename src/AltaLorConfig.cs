/*
 * Reads a service Url from JSON, keeping the default when the key is absent or null, and sets
 * Loaded afterward.
 */
using LitJson;
using UnityEngine;

public class AltaLorConfig : JsonSerializable
{
	public bool Loaded;
	
	public string Url = "www.virtualworld.example/api";
	public string Error;
	
	public string ToJson()
	{
		return null;
	}
	
	public void FromJson(string json)
	{
		JsonData data = JsonMapper.ToObject(json);
		if (data.ContainsKey("Url") && data["Url"] != null)
		{
			Url = (string)data["Url"];
		}
		Loaded = true;
	}
}
