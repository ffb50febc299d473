/// <summary>
/// Kinds of score award; Player.AddToScore takes one but adds points whatever the kind.
/// </summary>
public enum ScoreType
{
	TimePickup
}
