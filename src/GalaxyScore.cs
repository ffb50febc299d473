/// <summary>
/// The sum of a galaxy's finished levels.
/// </summary>
public class GalaxyScore
{
	public string GalaxyId;
	public int Crystals;
	public int Score;
	public int PlayTimeSec;
}
