// Stand-in for the Unity engine: Application, Screen, Time, Debug, PlayerPrefs, Resources, SystemInfo, QualitySettings, Cursor.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, WindowsPlayer, LinuxPlayer, Android, WebGLPlayer }

	public static class Application
	{
		static string dataFolder, persistentFolder;

		// Unity's player data folder; here beside the program, or where PlayerLoop.Configure puts it.
		public static string dataPath
		{
			get { return dataFolder ?? Path.Combine(AppContext.BaseDirectory, "Prinevel_Data").Replace('\\', '/'); }
			internal set { dataFolder = value; }
		}

		// Unity on Linux keeps it under ~/.config/unity3d/<company>/<product>.
		public static string persistentDataPath
		{
			get { return persistentFolder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Prinevel", "Prinevel"); }
			internal set { persistentFolder = value; }
		}

		/// <summary>
		/// Always LinuxPlayer, whatever machine runs the program; Unity reports the platform that
		/// is actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		internal static bool quitRequested;

		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }

		public static void ExternalCall(string functionName, params object[] args)
		{
			Console.WriteLine("[ExternalCall] " + functionName + "(" + string.Join(", ", args) + ")");
		}

		/// <summary>
		/// Only sets quitRequested; Unity's Quit shuts the player down.
		/// </summary>
		public static void Quit() { quitRequested = true; }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width = 2048, height = 1382;
		public static bool fullScreen;

		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	// Simulated time: each frame advances a fixed step.
	public static class Time
	{
		public const float frameStep = 1f / 30f;
		public static float time { get; internal set; }
		public static float deltaTime { get { return frameStep; } }
		public static int frameCount { get; internal set; }
		/// <summary>
		/// Gives the simulated game time; Unity measures real elapsed seconds since startup here,
		/// not game time.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }

		public static void LogException(Exception e)
		{
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
	}

	// Saved in a file under Application.persistentDataPath, one "key<TAB>value" a line.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return values;
			}
		}

		internal static void Reload() { values = null; }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			// Rewrites the whole file on every SetString; Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting.
			Values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			var lines = new List<string>();
			foreach (var pair in Values) lines.Add(pair.Key + "\t" + Uri.EscapeDataString(pair.Value ?? ""));
			File.WriteAllLines(FilePath, lines);
		}
	}

	// The scene's Resources folder (the tiles' normal maps) is not shipped: nothing is found there.
	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance) { return null; }

		public static void UnloadUnusedAssets() { }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Gives the machine name; Unity gives an identifier derived from the hardware.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public static class QualitySettings
	{
		public static int antiAliasing, pixelLightCount = 4;
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public sealed class HideInInspector : Attribute { }
}
