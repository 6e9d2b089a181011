// Stand-in for Unity's Application, Debug, Time, Screen, PlayerPrefs, Resources, GUI, Social, Handheld
// and the Android bridge types, with the plain behaviour that the project's code relies on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum LogType { Error, Log, Exception }
	public enum RuntimePlatform { OSXEditor, WindowsEditor, Android, LinuxPlayer }
	public enum SystemLanguage { English, Russian }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;

		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		// Russian when the environment's LANG starts with "ru", as a Russian system reports
		public static SystemLanguage systemLanguage
		{
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English; }
		}

		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
		public static void LoadLevel(string name) { Player.LoadLevel(name, false); }
		public static void LoadLevelAdditive(string name) { Player.LoadLevel(name, true); }
	}

	public static class Debug
	{
		private static object locker = new object();

		public static void Log(object message) { Write(LogType.Log, message, ""); }
		public static void LogError(object message) { Write(LogType.Error, message, ""); }
		public static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? ""); }

		private static void Write(LogType type, object message, string stackTrace)
		{
			lock (locker)
			{
				Console.WriteLine("[" + type + "] " + message);
				if (Application.logCallback != null)
					Application.logCallback(message == null ? "Null" : message.ToString(), stackTrace, type);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime { get { return deltaTime; } }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
		public static float dpi = 160;
	}

	// kept in the file that the environment's PLAYERPREFS_PATH names (default: PlayerPrefs.json beside the build)
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		private static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"); }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return values;
			}
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return HasKey(key) && int.TryParse(Values[key], out v) ? v : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return HasKey(key) ? Values[key] : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		private static void Set(string key, string value)
		{
			Console.WriteLine("[prefs] " + key + " = " + value);
			Values[key] = value;
			Save();
		}

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		// reads Resources/<path>.xml beside the build
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}

	public static class GUI
	{
		internal static List<string> drawn = new List<string>();

		// what OnGUI drew in the last frame
		public static string[] Drawn { get { return drawn.ToArray(); } }

		public static string TextArea(Rect position, string text)
		{
			drawn.Add(text);
			return text;
		}
	}

	public class Texture : Object {}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) {}
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}

	// sign-in service stand-in: nobody is signed in, so every report answers false
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.WriteLine("[achievement] " + achievementID + " " + progress);
			if (callback != null) callback(false);
		}
	}

	// device stand-ins: off Android they are not reached
	public static class Handheld
	{
		public static void StartActivityIndicator() {}
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) {}
	}

	public enum AndroidActivityIndicatorStyle { Small = 2 }

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) {}
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public T Get<T>(string fieldName) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public void Dispose() {}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) {}
	}

	public static class AndroidJNIHelper
	{
		public static T ConvertFromJNIArray<T>(IntPtr array) { return default(T); }
	}
}
