// Stand-in for the Unity engine (written for this project): Time, Application, Resources, PlayerPrefs (kept in
// memory, written to a file on Save and at quit, read back at the next start), Debug and the script attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		static float scaledDelta, levelStart;
		internal static bool inFixedStep;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDelta; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelStart; } }

		/// <summary>
		/// Takes the step as given, while Unity caps deltaTime at Time.maximumDeltaTime, so one
		/// long frame here advances time by its full length.
		/// </summary>
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			realtimeSinceStartup += dt;
			scaledDelta = dt * timeScale;
			time += scaledDelta;
		}
		internal static void LevelLoaded() { levelStart = time; }
		internal static void Reset() { scaledDelta = levelStart = time = realtimeSinceStartup = unscaledDeltaTime = 0f; timeScale = 1f; }
	}

	public static class Application
	{
		internal static bool quitting;
		public static int targetFrameRate = -1;
		/// <summary>
		/// Fixed at true, while Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Fixed at false, while Unity gives true when running in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }

		public static void LoadLevel(string name) { Engine.QueueLoad(name, false).progress = 1f; }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueLoad(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.QueueLoad(name, true); }
		/// <summary>
		/// Only raises the quitting flag, while Unity shuts the player down.
		/// </summary>
		public static void Quit() { quitting = true; }
		/// <summary>
		/// Only prints the URL, while Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			Object asset;
			if (!Engine.resources.TryGetValue(path, out asset)) return null;
			if (type.IsInstanceOfType(asset)) return asset;
			GameObject go = asset as GameObject;
			return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}
		/// <summary>
		/// Finishes at once and frees nothing, while Unity unloads unreferenced assets
		/// asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
		public static void UnloadAsset(Object asset) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		// The file the prefs live in; the host or a test may point it elsewhere.
		public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";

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
						if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		internal static void Reload() { values = null; }
		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static int GetInt(string key, int defaultValue = 0)
		{
			int i;
			return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float f;
			return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
		}
	}

	public static class Debug
	{
		// False as in a release build, unless a test sets it.
		public static bool isDebugBuild;

		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// The context object is dropped; Unity uses it to highlight that object in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	public abstract class PropertyAttribute : Attribute { }
	/// <summary>
	/// The header text is dropped, while Unity keeps it in the attribute's header field.
	/// </summary>
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	/// <summary>
	/// The limits are dropped, while Unity keeps them in the attribute's min and max fields.
	/// </summary>
	public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type type) { m_Type0 = type; }
		public RequireComponent(Type type, Type type2) { m_Type0 = type; m_Type1 = type2; }
	}
}
