/*
 * Holds the settings for a store review prompt: the launch count, hours between prompts, and the
 * prompt's title, message and app id, filled by FromJson from a JSON object. Loaded and Error are
 * status fields that FromJson never touches; ReviewManager resets both before loading and sets
 * Error on failure.
 */
using UnityEngine;
using LitJson;

public class ReviewConfig : JsonSerializable
{
    public bool Loaded;
    public string Error;

    public int LaunchCount;
    public float HoursBetweenPrompts;
    public string Title;
    public string Message;
    public string ITunesAppId;

    public ReviewConfig()
    {
    }

    public string ToJson()
    {
        return null;
    }

    public void FromJson(string json)
    {
        JsonData data = JsonMapper.ToObject(json);

        // The int cast requires a JSON integer; a missing or null key leaves LaunchCount at 0.
        if (data.ContainsKey("LaunchCount") && data["LaunchCount"] != null)
            LaunchCount = (int)data["LaunchCount"];

        // Accepts either number form: 1.5 is parsed as a double and narrowed to 1.5f, while 24
        // takes the int branch and becomes 24f.
        if (data.ContainsKey("HoursBetweenPrompts") && data["HoursBetweenPrompts"] != null)
            HoursBetweenPrompts = data["HoursBetweenPrompts"].IsDouble ? (float)(double)data["HoursBetweenPrompts"] : (int)data["HoursBetweenPrompts"];

        if (data.ContainsKey("Title") && data["Title"] != null)
            Title = (string)data["Title"];

        if (data.ContainsKey("Message") && data["Message"] != null)
            Message = (string)data["Message"];

        if (data.ContainsKey("ITunesAppId") && data["ITunesAppId"] != null)
            ITunesAppId = (string)data["ITunesAppId"];
    }
}
