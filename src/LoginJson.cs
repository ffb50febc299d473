/*
 * Holds a login request's email, password and remember-me flag, and converts them to and from JSON
 * with lower-case keys.
 */
using System.Text;
using LitJson;

public class LoginJson : JsonSerializable
{
	public string Email;
	public string Password;
	public bool RememberMe;

	public string ToJson()
	{
		StringBuilder sb = new StringBuilder();
		JsonWriter writer = new JsonWriter(sb);
		writer.WriteObjectStart();
		writer.WritePropertyName("email");
		writer.Write(Email);
		writer.WritePropertyName("password");
		writer.Write(Password);
		writer.WritePropertyName("rememberMe");
		writer.Write(RememberMe);
		writer.WriteObjectEnd();
		return sb.ToString();
	}

	public void FromJson(string json)
	{
		JsonData data = JsonMapper.ToObject(json);

		// A missing or null key leaves the field as it was, so a partial object overwrites only
		// what it carries.
		if (data.ContainsKey("email") && data["email"] != null)
			Email = (string)data["email"];

		if (data.ContainsKey("password") && data["password"] != null)
			Password = (string)data["password"];

		if (data.ContainsKey("rememberMe") && data["rememberMe"] != null)
			RememberMe = (bool)data["rememberMe"];
	}
}
