// Stand-in for the analytics service: records and logs each event with its parameters, and each
// checkpoint passed.
using System.Collections.Generic;
using UnityEngine;

public static class AnalyticsService
{
	public static readonly List<string> Events = new List<string>();
	public static readonly List<Dictionary<string, string>> Parameters = new List<Dictionary<string, string>>();
	public static readonly List<string> Checkpoints = new List<string>();

	public static void LogEvent(string name, Dictionary<string, string> parameters, bool timed)
	{
		Events.Add(name);
		Parameters.Add(parameters);
		Debug.Log("Analytics event " + name + " (" + string.Join(", ", new List<string>(Pairs(parameters)).ToArray()) + ")");
	}

	public static void PassCheckpoint(string name)
	{
		Checkpoints.Add(name);
		Debug.Log("Analytics checkpoint " + name);
	}

	private static IEnumerable<string> Pairs(Dictionary<string, string> parameters)
	{
		foreach (KeyValuePair<string, string> pair in parameters) yield return pair.Key + "=" + pair.Value;
	}
}
