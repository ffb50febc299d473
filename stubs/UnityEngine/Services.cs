// Stand-in for the Unity engine's static services: Time, Debug, Application, QualitySettings,
// Shader, Input, PlayerPrefs (kept in a file), Resources, Random, SystemInfo and Screen. Values
// that a device would give are set by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float unscaledTime;
		public static float timeScale = 1f;
		public static int frameCount;

		internal static void Advance(float step)
		{
			deltaTime = step * timeScale;
			time += deltaTime;
			unscaledTime += step;
			frameCount++;
		}

		internal static void Reset()
		{
			time = 0;
			deltaTime = 0;
			unscaledTime = 0;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Every message logged, newest last; the host may clear it.
		/// </summary>
		public static readonly List<string> Messages = new List<string>();
		public static bool Echo = true;

		public static void Log(object message)
		{
			Write("log: " + message);
		}

		public static void LogError(object message)
		{
			Write("error: " + message);
		}

		private static void Write(string line)
		{
			Messages.Add(line);
			if (Echo) Console.WriteLine(line);
		}
	}

	public static class Application
	{
		public static bool isPlaying = true;
		public static int targetFrameRate = -1;
		public static string loadedLevelName;
		public static readonly List<string> OpenedUrls = new List<string>();

		public static void OpenURL(string url)
		{
			OpenedUrls.Add(url);
		}

		/// <summary>
		/// The level is loaded at the end of the current frame, or of the next one when called
		/// between frames.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		/// <summary>
		/// Writes a blank 1x1 PNG where a device would write the screen.
		/// </summary>
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(filename, Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
		}
	}

	public static class QualitySettings
	{
		private static int level = 3;

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index)
		{
			level = index;
		}
	}

	public static class Shader
	{
		public static int globalMaximumLOD = int.MaxValue;
	}

	public static class Input
	{
		private static readonly List<string> keysDown = new List<string>();
		private static readonly bool[] buttons = new bool[3];
		private static readonly bool[] buttonsLastFrame = new bool[3];

		/// <summary>
		/// Host: the key counts as pressed during the next frame.
		/// </summary>
		public static void PressKey(string key)
		{
			keysDown.Add(key);
		}

		/// <summary>
		/// Host: holds or releases a mouse button from the next frame on.
		/// </summary>
		public static void SetMouseButton(int button, bool held)
		{
			buttons[button] = held;
		}

		public static bool GetKeyDown(string key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return buttons[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return buttons[button] && !buttonsLastFrame[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return !buttons[button] && buttonsLastFrame[button];
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			Array.Copy(buttons, buttonsLastFrame, buttons.Length);
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;
		private static string filePath = "playerprefs.json";

		/// <summary>
		/// Host: the file the keys are kept in; setting it reads that file.
		/// </summary>
		public static string FilePath
		{
			get { return filePath; }
			set
			{
				filePath = value;
				values = null;
			}
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(filePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static string GetString(string key)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			File.WriteAllText(filePath, JsonSerializer.Serialize(Values));
		}
	}

	public static class Resources
	{
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return Engine.Find(type, true).ToArray();
		}
	}

	public static class Random
	{
		private static System.Random random = new System.Random();

		public static int seed
		{
			set { random = new System.Random(value); }
		}

		public static float value
		{
			get { return (float)random.NextDouble(); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>
		/// The maximum is excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class SystemInfo
	{
		public static string deviceModel = string.Empty;
		public static string deviceName = string.Empty;
		public static DeviceType deviceType = DeviceType.Handheld;
		public static string deviceUniqueIdentifier = string.Empty;
		public static string graphicsDeviceName = string.Empty;
		public static string graphicsDeviceVendor = string.Empty;
		public static string graphicsDeviceVersion = string.Empty;
		public static string operatingSystem = string.Empty;
		public static string processorType = string.Empty;
		public static int graphicsDeviceID;
		public static int graphicsDeviceVendorID;
		public static int graphicsMemorySize;
		public static int graphicsPixelFillrate;
		public static int graphicsShaderLevel;
		public static int processorCount;
		public static int supportedRenderTargetCount;
		public static int systemMemorySize;
		public static bool supports3DTextures;
		public static bool supportsAccelerometer;
		public static bool supportsComputeShaders;
		public static bool supportsGyroscope;
		public static bool supportsImageEffects;
		public static bool supportsInstancing;
		public static bool supportsLocationService;
		public static bool supportsRenderTextures;
		public static bool supportsShadows;
		public static bool supportsVertexPrograms;
		public static bool supportsVibration;
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}
}
