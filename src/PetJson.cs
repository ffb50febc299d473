/*
 * Holds a status flag and a snap URL, read by FromJson from the status and snapUrl keys of a JSON
 * object parsed with LitJson.
 */
using System;
using LitJson;

public class PetJson : JsonSerializable
{
    public bool Status;
    public string SnapUrl;

    public PetJson()
    {
    }

    public string ToJson()
    {
        throw new InvalidOperationException("PetJson.ToJson() not implemented yet");
    }

    public void FromJson(string json)
    {
        JsonData data = JsonMapper.ToObject(json);

        // A missing or null key leaves the field at its previous value; the casts expect a JSON
        // boolean and string.
        if (data.ContainsKey("status") && data["status"] != null)
            Status = (bool)data["status"];

        if (data.ContainsKey("snapUrl") && data["snapUrl"] != null)
            SnapUrl = (string)data["snapUrl"];
    }
}
