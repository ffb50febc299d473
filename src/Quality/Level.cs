namespace Quality
{
	/// <summary>
	/// Fastest to Fantastic are the engine's quality indexes; Auto uses the detected level.
	/// </summary>
	public enum Level
	{
		Auto = -1,
		Fastest = 0,
		Fast = 1,
		Simple = 2,
		Good = 3,
		Beautiful = 4,
		Fantastic = 5
	}
}
