/*
 * Sets the application's target frame rate once, in Start, from the engine quality level active at
 * that moment, choosing one of six inspector values keyed by Quality.Level.
 */
using UnityEngine;

public class FramerateQuality : MonoBehaviour
{
    public int FastestTargetFramerate = 30;
    public int FastTargetFramerate = 60;
    public int SimpleTargetFramerate = 60;
    public int GoodTargetFramerate = 60;
    public int BeautifulTargetFramerate = 60;
    public int FantasticTargetFramerate = 60;

	public void Start()
    {
        int level = QualitySettings.GetQualityLevel();
        // A level index that matches no case leaves Application.targetFrameRate as it was, and a
        // quality change made after Start is not picked up, because nothing here runs again.
        switch (level)
        {
            case (int) Quality.Level.Fastest:
                Application.targetFrameRate = FastestTargetFramerate;
                break;
            case (int) Quality.Level.Fast:
                Application.targetFrameRate = FastTargetFramerate;
                break;
            case (int) Quality.Level.Simple:
                Application.targetFrameRate = SimpleTargetFramerate;
                break;
            case (int) Quality.Level.Good:
                Application.targetFrameRate = GoodTargetFramerate;
                break;
            case (int) Quality.Level.Beautiful:
                Application.targetFrameRate = BeautifulTargetFramerate;
                break;
            case (int) Quality.Level.Fantastic:
                Application.targetFrameRate = FantasticTargetFramerate;
                break;
        }
	}
}
