/*
 * Saves JsonSerializable state as a string in PlayerPrefs under the caller's key and restores it,
 * keeping the last text in LatestData.
 */
using UnityEngine;

public class SaveManager : Singleton<SaveManager>
{
	public string LatestData;

	public void Save(string key, JsonSerializable state)
	{
		string data = state.ToJson();
		LatestData = data;
		PlayerPrefs.SetString(key, data);
	}

	public void Load (string key, JsonSerializable state)
	{
		string data = PlayerPrefs.GetString(key);
		// Missing data leaves state and LatestData untouched.
		if (string.IsNullOrEmpty(data)) { return; }
		LatestData = data;
		state.FromJson(data);
	}

    public void Delete (string key)
    {
		PlayerPrefs.DeleteKey(key);
    }

	public void DeleteAll ()
	{
		PlayerPrefs.DeleteAll();
	}

}
