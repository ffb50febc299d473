/// <summary>
/// Suit kinds; Default is listed first, so it is the enum's zero value.
/// </summary>
public enum SuitType
{
	Default,
	Moon
}
