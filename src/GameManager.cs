using System;
using UnityEngine;

/// <summary>
/// Runs the level's game: StartGame starts the clock, CompleteGame ends the run, and the level
/// fails when T-minus runs out.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	public GameObject Launchpad;

	public Game Game;
	public Player LocalPlayer;

	public event EventHandler Started;
	public event EventHandler Completed;
	public event EventHandler Failed;

	void Awake()
	{
		Game = new Game(TimeSpan.FromSeconds(LevelManager.Instance.CurrentLevel.Level.TimeLimit));
		LocalPlayer = new Player();
	}

	/// <summary>
	/// Called by the intro animation's event when it ends.
	/// </summary>
	public void StartGame()
	{
		Game.Running = true;
		Raise(Started);
	}

	/// <summary>
	/// Called when the ball reaches the goal.
	/// </summary>
	public void CompleteGame()
	{
		if (!Game.Running)
			return;
		Game.Running = false;
		Raise(Completed);
	}

	void Update()
	{
		if (!Game.Running)
			return;
		Game.PlayTime += TimeSpan.FromSeconds(Time.deltaTime);
		if (Game.TMinus <= TimeSpan.Zero)
		{
			Game.Running = false;
			Raise(Failed);
		}
	}

	private void Raise(EventHandler handler)
	{
		if (handler != null)
			handler(this, EventArgs.Empty);
	}
}
