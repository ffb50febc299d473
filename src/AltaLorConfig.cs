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
		JsonData thing = JsonMapper.ToObject(json);
		if (thing.ContainsKey("Url") && thing["Url"] != null)
		{
			Url = (string)thing["Url"];
		}
		Loaded = true;
	}
}
