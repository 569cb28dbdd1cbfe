// Stand-in for the Unity engine: Time, Input, Screen, Application, scenes, PlayerPrefs, Resources, Debug, layers and attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static float sScale = 1;
		static double sTime, sUnscaled;
		public static float time => (float)sTime;
		public static float deltaTime { get; private set; }
		public static float unscaledTime => (float)sUnscaled;
		/// <summary>
		/// Advances exactly 0.02 per Step, like unscaledTime, whereas in Unity it follows the real
		/// clock.
		/// </summary>
		public static float realtimeSinceStartup => unscaledTime;
		public static int frameCount { get; private set; }
		public static float timeScale { get => sScale; set => sScale = Math.Max(0, value); }
		internal static void Reset() { sTime = sUnscaled = 0; deltaTime = 0; frameCount = 0; sScale = 1; }
		internal static void Advance()
		{
			frameCount++;
			deltaTime = EngineHost.FrameTime * sScale;
			sTime += 0.02 * sScale;
			sUnscaled += 0.02;
		}
	}

	public enum TouchPhase { Began, Moved, Ended }
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector2 mouse;
		internal static bool held, down, up;
		internal static Touch[] touchList = new Touch[0];
		internal static void Reset() { keysDown.Clear(); axes.Clear(); mouse = Vector2.zero; held = down = up = false; touchList = new Touch[0]; }
		internal static void EndFrame() { keysDown.Clear(); down = up = false; touchList = new Touch[0]; }

		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
		/// <summary>
		/// Only button 0 is tracked; other buttons always read false here, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static Vector3 mousePosition => mouse;
		public static int touchCount => touchList.Length;
		public static Touch GetTouch(int index) => touchList[index];
	}

	public enum KeyCode
	{
		Escape = 27, P = 112
	}

	public static class Screen
	{
		/// <summary>
		/// Writable fields that start at 800×480, whereas Unity's Screen.width and height are
		/// read-only properties.
		/// </summary>
		public static int width = 800, height = 480;
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int loadedLevel { get; internal set; } = -1;
		public static void LoadLevel(int index) => EngineHost.RequestScene(index);
		public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
		public static void Quit() => EngineHost.Quit();
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> sPrefs = new Dictionary<string, object>();
		public static bool HasKey(string key) => sPrefs.ContainsKey(key);
		public static void DeleteKey(string key) => sPrefs.Remove(key);
		public static void DeleteAll() => sPrefs.Clear();
		public static void SetInt(string key, int value) => sPrefs[key] = value;
		public static void SetString(string key, string value) => sPrefs[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => sPrefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => sPrefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; } = "";
	}

	public static class Resources
	{
		// Reads the game's shipped Resources folder next to the build.
		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (var f in Directory.GetFiles(dir))
			{
				if (Path.GetFileNameWithoutExtension(f) != name && Path.GetFileName(f) != name) continue;
				var bytes = File.ReadAllBytes(f);
				// Only TextAsset is loaded; a request for any other type gives null here, while
				// Unity also loads textures, prefabs and other assets.
				if (type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset { name = name, text = System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF') };
			}
			return null;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string s = message == null ? "Null" : message.ToString();
			Console.WriteLine(s);
			EngineHost.Logged.Add(s);
		}
		public static void LogError(object message) => Log(message);
	}

	public struct LayerMask
	{
		internal static List<string> user = new List<string>();
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		public static int NameToLayer(string name)
		{
			int i = Array.IndexOf(builtIn, name);
			if (i >= 0 && name != null) return i;
			i = user.IndexOf(name);
			// User layers are numbered from 8 in the order the host adds them; Unity takes them
			// from the project's fixed layer slots.
			return i >= 0 ? 8 + i : -1;
		}
	}

	/// <summary>
	/// The range is ignored here; Unity keeps min and max for the Inspector slider.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string name)
		{
			int i = EngineHost.SceneIndex(name);
			if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded: not in the build");
			else EngineHost.RequestScene(i);
		}
	}
}
