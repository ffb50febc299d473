using UnityEngine;

/// <summary>
/// Hides this object at start when the current engine quality index is outside MinQuality to
/// MaxQuality, both ends included.
/// </summary>
public class QualityThreshold : MonoBehaviour
{
    public enum Level
    { 
        Fastest = 0, 
        Fast = 1, 
        Simple = 2, 
        Good = 3, 
        Beautiful = 4,
        Fantastic = 5 
    }

    /// <summary>
    /// Quality level required to show this object
    /// </summary>
    public Level MinQuality = Level.Fast;

    /// <summary>
    /// Quality level above which this object is NOT displayed.
    /// </summary>
    public Level MaxQuality = Level.Fantastic;

	public void Start()
	{
	    int level = QualitySettings.GetQualityLevel();
	    int minLevel = (int)MinQuality;
	    int maxLevel = (int)MaxQuality;
	    if (level < minLevel || level > maxLevel)
	    {
	        // The check runs only at Start, so a later quality change does not show the object
	        // again.
	        gameObject.SetActive(false);
	    }
	}

}
