/*
 * A detected Android device, with its name, rating and quality level, printable as text.
 */
using System;

namespace AndroidDeviceDetection
{
	public class AndroidDevice
	{
		public String Name;
		public int Rating;
		public Quality.Level Level;

		public override String ToString()
		{
			return Name + " (rating " + Rating + ", " + Level + ")";
		}
	}
}
