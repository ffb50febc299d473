using System;
using UnityEngine;
using AndroidDeviceDetection;

namespace Quality
{
	/// <summary>
	/// Chooses the engine quality level from the player's saved choice, or from a detected level
	/// when the choice is Auto.
	/// </summary>
	public class QualityManager : Singleton<QualityManager>
	{
	    public Level IPhone;
	    public Level IPhone3G;
	    public Level IPhone3GS;
	    public Level IPhone4;
	    public Level IPhone4S;
	    public Level IPhone5;
	    public Level IPhoneUnknown;
	    public Level IPodTouch1Gen;
	    public Level IPodTouch2Gen;
	    public Level IPodTouch3Gen;
	    public Level IPodTouch4Gen;
	    public Level IPodTouch5Gen;
	    public Level IPodTouchUnknown;
	    public Level IPad1Gen;
	    public Level IPad2Gen;
	    public Level IPad3Gen;
	    public Level IPad4Gen;
	    public Level IPadMini1Gen;
	    public Level IPadUnknown;

		/// <summary>
		/// Allows the user to specify the quality settings for the game
		/// </summary>
		public Level SpecifiedQuality
		{
			// The player's choice is stored as an int in the settings object and cast back to
			// Level here.
			get { return (Level) Singleton<SettingsManager>.Instance.Settings.Quality; }
			set
			{
				// Setting the same value does nothing, so no redundant quality switch happens.
				if (SpecifiedQuality == value) { return; }
				Singleton<SettingsManager>.Instance.Settings.Quality = (int) value;
				UpdateQuality();
			}
		}

		/// <summary>
		/// Gets the name of the currently specified quality level
		/// </summary>
		public string SpecifiedQualityName
		{
			get { return (GetQualityName(SpecifiedQuality)); }
		}

		/// <summary>
		/// Gets the detected quality level
		/// </summary>
		public Level DetectedQuality
		{
			// The detected level lives on a QualitySetting object that survives scene loads, so
			// detection runs once per session.
			get { return (Singleton<QualitySetting>.Instance.DetectedLevel); }
			private set {
				Singleton<QualitySetting>.Instance.DetectedLevel = value;
				// Assigning a detected level also marks detection as done.
				Singleton<QualitySetting>.Instance.Detected = true;
			}
		}
		
		/// <summary>
		/// Runs automatic detection as necessary and updates the current quality level
		/// </summary>
		public void Awake()
		{
			// Init quality settings
			QualitySetting.Init();
			
			// Perform detection if necessary
			if (!Singleton<QualitySetting>.Instance.Detected)
			{
				AutoDetectQuality();
			}

			// Update quality
			UpdateQuality();
		}

		/// <summary>
		/// Cycles the specified quality level
		/// </summary>
		public void ToggleSpecifiedQuality()
		{
			// Cycling stops after Beautiful and wraps to Auto, so Fantastic is never reached by
			// toggling.
			int newLevel = (int) SpecifiedQuality + 1;
			if (newLevel > (int) Level.Beautiful)
			{
				newLevel = (int) Level.Auto;
			}
			SpecifiedQuality = (Level) newLevel;
			// The choice is saved only here, not when SpecifiedQuality is set directly.
			Singleton<SettingsManager>.Instance.Save();
		}

		/// <summary>
		/// Gets the name of a given quality level
		/// </summary>
		/// <returns>The explicit quality name</returns>
		/// <param name="value">The quality setting to check</param>
		public String GetQualityName (Level value) {
			switch(value)
			{
			case Level.Auto:		return ("Auto");
			case Level.Fastest:		return ("Very Low");
			case Level.Fast:		return ("Low");
			case Level.Simple:		return ("Medium");
			case Level.Good:		return ("High");
			case Level.Beautiful:	return ("Very High");
			case Level.Fantastic:	return ("Ultra");
			default:				return ("Unknown");
			}
		}
		
		/// <summary>
		/// Updates the quality settings based on the specified quality
		/// </summary>
		private void UpdateQuality()
		{
			Level specifiedQuality = SpecifiedQuality;
			if (specifiedQuality == Level.Auto)
			{
				SetQuality(DetectedQuality);
			}
			else
			{
				SetQuality(specifiedQuality);
			}
		}
		
		/// <summary>
		/// Automatically detects the quality settings to use based on Android device identification
		/// </summary>
		private void AutoDetectQuality()
		{
			if (Singleton<QualitySetting>.Instance.Detected) { return; }
		
			// View system info
			DisplaySystemInfo();
			
			// Detect quality based on current device			
			try
			{
				DetectedQuality = DetectQualityOnAndroid();
			}
			catch(Exception)
			{
				// Any exception during detection, such as a missing detector component or a
				// malformed list row, falls back to Good.
				DetectedQuality = Level.Good;
			}
			
			Singleton<QualitySetting>.Instance.Detected = true;
		}
		
		/// <summary>
		/// Debugging tool for viewing the known system info
		/// </summary>
		private void DisplaySystemInfo()
		{
			Debug.Log(""
				+ "SystemInfo: " 
                + "deviceModel = " + SystemInfo.deviceModel 
                + ", deviceName = " + SystemInfo.deviceName 
                + ", deviceType = " + SystemInfo.deviceType 
                + ", deviceUniqueIdentifier = " + SystemInfo.deviceUniqueIdentifier 
                + ", graphicsDeviceID = " + SystemInfo.graphicsDeviceID 
                + ", graphicsDeviceName = " + SystemInfo.graphicsDeviceName
                + ", graphicsDeviceVendor = " + SystemInfo.graphicsDeviceVendor
                + ", graphicsDeviceVendorID = " + SystemInfo.graphicsDeviceVendorID
                + ", graphicsDeviceVersion = " + SystemInfo.graphicsDeviceVersion
                + ", graphicsMemorySize = " + SystemInfo.graphicsMemorySize
                + ", graphicsPixelFillrate = " + SystemInfo.graphicsPixelFillrate
                + ", graphicsShaderLevel = " + SystemInfo.graphicsShaderLevel
                + ", operatingSystem = " + SystemInfo.operatingSystem
                + ", processorCount = " + SystemInfo.processorCount
                + ", processorType = " + SystemInfo.processorType
                + ", supportedRenderTargetCount = " + SystemInfo.supportedRenderTargetCount
                + ", supports3DTextures = " + SystemInfo.supports3DTextures
                + ", supportsAccelerometer = " + SystemInfo.supportsAccelerometer
                + ", supportsComputeShaders = " + SystemInfo.supportsComputeShaders
                + ", supportsGyroscope = " + SystemInfo.supportsGyroscope
                + ", supportsImageEffects = " + SystemInfo.supportsImageEffects
                + ", supportsInstancing = " + SystemInfo.supportsInstancing
                + ", supportsLocationService = " + SystemInfo.supportsLocationService
                + ", supportsRenderTextures = " + SystemInfo.supportsRenderTextures
                + ", supportsShadows = " + SystemInfo.supportsShadows
                + ", supportsVertexPrograms = " + SystemInfo.supportsVertexPrograms
                + ", supportsVibration = " + SystemInfo.supportsVibration
                + ", systemMemorySize = " + SystemInfo.systemMemorySize
            );
		}
		
		/// <summary>
		/// Detects the quality level to use on Android
		/// </summary>
		private Level DetectQualityOnAndroid()
		{
			AndroidDevice device = GetComponent<AndroidDeviceDetector>().Detect();
			if (device != null)
			{
				return device.Level;
			}
			// When neither list gives a match, the device is rated Beautiful.
			return Level.Beautiful;
		}

		/// <summary>
		/// Sets the engine quality level
		/// </summary>
		/// <param name="level">The quality level to set</param>
		private void SetQuality(Level level)
		{
			// The Level value is used as the engine quality index, so project quality entries must
			// follow the Level order.
			QualitySettings.SetQualityLevel((int) level);
		}
	}
}
