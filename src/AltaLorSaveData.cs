/*
 * Serializes optional login Credentials to and from a JSON object. The credentials' own JSON text
 * is nested as a string property, so FromJson parses that string a second time. With no
 * Credentials, ToJson writes an empty object.
 */
using LitJson;
using System.Text;

public class AltaLorSaveData : JsonSerializable
{
	public LoginJson Credentials;
	public string ToJson()
	{
		StringBuilder stringBuilder = new StringBuilder();
		JsonWriter writer = new JsonWriter(stringBuilder);
		writer.WriteObjectStart();
		if (Credentials != null)
		{
			writer.WritePropertyName("Credentials");
			writer.Write(Credentials.ToJson());
		}
		writer.WriteObjectEnd();
		return stringBuilder.ToString();
	}
	public void FromJson(string json)
	{
		JsonData data = JsonMapper.ToObject(json);
		
		if (data.ContainsKey("Credentials") && data["Credentials"] != null)
		{
			Credentials = new LoginJson();
			Credentials.FromJson((string)data["Credentials"]);
		}
	}
}
