using System.Collections.Generic;

/// <summary>
/// An analytics event; every parameter value is a string.
/// </summary>
public interface CustomEvent
{
	string Name { get; }
	Dictionary<string, string> Parameters { get; }
	bool IsCheckpoint { get; }
}
