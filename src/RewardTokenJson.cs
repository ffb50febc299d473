/*
 * Serializes a token and its signature as the JSON object {"token":...,"sig":...} by writing
 * through a LitJson JsonWriter into a StringBuilder.
 */
using System.Text;
using LitJson;

public class RewardTokenJson : JsonSerializable
{
    public string Token;
    public string Sig;

    public RewardTokenJson()
    {
    }

    public string ToJson()
    {
        var sb = new StringBuilder();
        var writer = new JsonWriter(sb);

        writer.WriteObjectStart();

        writer.WritePropertyName("token");
        writer.Write(Token);

        writer.WritePropertyName("sig");
        writer.Write(Sig);
        
        // The writer appends into sb, so sb holds the complete object only after the object is
        // closed here.
        writer.WriteObjectEnd();
        return sb.ToString();
    }

    public void FromJson(string json)
    {
    }
}
