/*
 * Reads a boolean outcome from a JSON response; FromJson sets Success from the "success" field,
 * leaving it unchanged when missing or null, while ToJson throws.
 */
using System;
using LitJson;

public class ServiceResult : JsonSerializable
{
    public bool Success;

    public string ToJson()
    {
        throw new InvalidOperationException("ServiceResult.ToJson() not implemented yet");
    }

    public virtual void FromJson(string json)
    {
        JsonData jsonObject = JsonMapper.ToObject(json);
        if (jsonObject.ContainsKey("success") && jsonObject["success"] != null)
        {
            Success = (bool)jsonObject["success"];
        }
    }
}
