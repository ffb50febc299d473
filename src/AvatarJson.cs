using System;

/// <summary>
/// A user's avatar as the account service sends it; nothing in the game reads its fields.
/// </summary>
public class AvatarJson : JsonSerializable
{
	public AvatarJson()
	{
	}

	public string ToJson()
	{
		throw new InvalidOperationException("AvatarJson.ToJson() not implemented yet");
	}

	public void FromJson(string json)
	{
	}
}
