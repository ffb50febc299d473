/// <summary>
/// Keeps the player's settings, read through SaveManager on first use.
/// </summary>
public class SettingsManager : Singleton<SettingsManager>
{
	public const string SaveKey = "settings";

	private Settings settings;

	public Settings Settings
	{
		get
		{
			if (settings == null)
			{
				settings = new Settings();
				SaveManager.Instance.Load(SaveKey, settings);
			}
			return settings;
		}
	}

	public void Save()
	{
		SaveManager.Instance.Save(SaveKey, Settings);
	}
}
