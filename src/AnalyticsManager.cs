/// <summary>
/// Hands events and checkpoints to the analytics service; an event that is a checkpoint is passed
/// as one too.
/// </summary>
public class AnalyticsManager : Singleton<AnalyticsManager>
{
	public void LogEvent(CustomEvent customEvent, bool timed)
	{
		AnalyticsService.LogEvent(customEvent.Name, customEvent.Parameters, timed);
		if (customEvent.IsCheckpoint)
			LogCheckpoint(customEvent.Name);
	}

	public void LogCheckpoint(string name)
	{
		AnalyticsService.PassCheckpoint(name);
	}
}
