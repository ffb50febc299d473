/// <summary>
/// The player of this device and the score of the current run.
/// </summary>
public class Player
{
	public int Score;

	public void AddToScore(ScoreType type, int points)
	{
		Score += points;
	}
}
