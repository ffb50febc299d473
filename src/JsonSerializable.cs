/// <summary>
/// A state that is saved, loaded or sent as a JSON string.
/// </summary>
public interface JsonSerializable
{
	string ToJson();
	void FromJson(string json);
}
