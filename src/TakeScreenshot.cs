using System.IO;
using UnityEngine;

public class TakeScreenshot : MonoBehaviour
{
	private int screenshotCount = 0;
	
	private void Update () 
	{
	    // If the player hits the F9 key, save a screenshot
	    if (Input.GetKeyDown("f9")) 
		{
			
			string filename;
			// The counter grows until the file name is not taken, so earlier screenshots are never
			// overwritten.
			do
			{
				screenshotCount++;
				filename = "screenshot" + screenshotCount + ".png";
			} while (File.Exists(filename));
			
	       Application.CaptureScreenshot(filename);
	    }
	}
}
