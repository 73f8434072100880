// Stand-in for the engine: time, input, saved preferences in memory, the application, resources
// and the movie player. What leaves the game (URLs, the movie, quitting) is printed.
// Not the engine's code; written from what src/ and example/ call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return (float)Engine.Now; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.Now - Engine.LevelLoadedAt); } }
	}

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// What the example set for this frame.
	public static class Input
	{
		public static Touch[] touches { get { return Engine.Touches; } }
		public static int touchCount { get { return Engine.Touches.Length; } }
		public static Touch GetTouch(int index) { return Engine.Touches[index]; }
		public static bool GetKeyUp(KeyCode key) { return Engine.KeyUp == key; }
	}

	// In memory; a key read as another type than it was saved gives the default.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static void SetInt(string key, int value) { prefs[key] = value; }

		public static string GetString(string key)
		{
			object v;
			return prefs.TryGetValue(key, out v) && v is string ? (string)v : "";
		}
		public static void SetString(string key, string value) { prefs[key] = value; }

		public static void DeleteAll() { prefs.Clear(); }
	}

	public enum SystemLanguage { English, Russian, Belarusian, Ukrainian }

	public static class Application
	{
		public static string loadedLevelName { get { return Engine.LevelName; } }

		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
				{
				case "ru": return SystemLanguage.Russian;
				case "be": return SystemLanguage.Belarusian;
				case "uk": return SystemLanguage.Ukrainian;
				default: return SystemLanguage.English;
				}
			}
		}

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		public static void OpenURL(string url) { Console.WriteLine("url " + url); }

		public static void Quit()
		{
			Console.WriteLine("quit");
			Engine.HasQuit = true;
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.Resource(path); }
	}

	public enum FullScreenMovieControlMode { Hidden }

	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Console.WriteLine("movie " + path);
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
