/*
 * Passes raw text through unchanged in both directions, with no parsing or quoting.
 */
using LitJson;

public class StringJson : JsonSerializable
{
    public string Value;

    public StringJson()
    {
    }

    public string ToJson()
    {
        return Value;
    }

    public void FromJson(string json)
    {
        Value = json;
    }
}
