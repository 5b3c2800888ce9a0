// Stand-in for the Unity engine (not Unity's code): PlayerPrefs in memory, logging to standard
// output, audio, UI and rendering types as plain data, input, and the attributes the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0)
		{
			return prefs.ContainsKey (key) && prefs [key] is int ? (int)prefs [key] : defaultValue;
		}

		public static void SetInt (string key, int value) { prefs [key] = value; }

		public static string GetString (string key, string defaultValue = "")
		{
			return prefs.ContainsKey (key) && prefs [key] is string ? (string)prefs [key] : defaultValue;
		}

		public static void SetString (string key, string value) { prefs [key] = value; }
		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
		public static void DeleteAll () { prefs.Clear (); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
		public static void LogException (Exception exception) { Console.WriteLine (exception.GetType ().Name + ": " + exception.Message); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>A named placeholder clip.</summary>
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		/// <summary>Stand-in only: the clip this source last played.</summary>
		public AudioClip lastPlayed;

		public void Play () { lastPlayed = clip; }
		public void PlayOneShot (AudioClip clip) { lastPlayed = clip; }
	}

	public class Sprite : Object
	{
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}

	public class Material : Object
	{
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2> ();

		public Vector2 GetTextureOffset (string name)
		{
			return offsets.ContainsKey (name) ? offsets [name] : new Vector2 (0, 0);
		}

		public void SetTextureOffset (string name, Vector2 value) { offsets [name] = value; }
	}

	public class Renderer : Component
	{
		public Material material = new Material ();
	}

	public class Camera : Behaviour
	{
		/// <summary>The camera rendering now; set by the host.</summary>
		public static Camera current { get; internal set; }
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		public static bool isPlaying { get; internal set; } = true;
	}

	public enum KeyCode
	{
		R = 114,
	}

	public static class Input
	{
		public static bool GetKeyUp (KeyCode key) { return World.keysUp.Contains (key); }
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header) { }
	}

	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Slider : Behaviour
	{
		public float value;
	}
}

// Unity's IAP, Ads and serialization packages, named only in using lines: a namespace from another
// assembly exists only when it holds a type.
namespace UnityEngine.Purchasing { class Namespace { } }
namespace UnityEngine.Advertisements { class Namespace { } }
namespace UnityEngine.Serialization { class Namespace { } }
