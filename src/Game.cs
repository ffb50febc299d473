using System;

/// <summary>
/// One run of a level: its clock and the crystals picked up.
/// </summary>
public class Game
{
	public TimeSpan TimeLimit;
	public TimeSpan BonusTime = TimeSpan.Zero;
	public TimeSpan PlayTime = TimeSpan.Zero;
	public int Crystals;
	public bool Running;

	public Game(TimeSpan timeLimit)
	{
		TimeLimit = timeLimit;
	}

	/// <summary>
	/// The time left, never below zero.
	/// </summary>
	public TimeSpan TMinus
	{
		get
		{
			TimeSpan left = TimeLimit + BonusTime - PlayTime;
			return left > TimeSpan.Zero ? left : TimeSpan.Zero;
		}
	}
}
