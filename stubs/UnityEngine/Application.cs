// Stand-in for UnityEngine's Application, Time, Debug, Resources and PlayerPrefs (Unity 4), and the
// RuntimePlatform, SystemLanguage and NetworkReachability enums. Scene loads are queued for EngineHost;
// platform, language, reachability and persistentDataPath are set by the host; time is simulated;
// PlayerPrefs live in a file under persistentDataPath; Resources answer from EngineHost's registered assets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		PS3 = 9,
		XBOX360 = 10,
		Android = 11,
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		French = 14,
		German = 15,
		Japanese = 22,
		Korean = 23,
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2,
	}

	public sealed class Application
	{
		static string dataPath;

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>The last scene loaded non-additively ("" after EngineHost.Reset).</summary>
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>Defaults to a fresh folder under the system temp folder, made on first use.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
				{
					dataPath = Path.Combine(Path.GetTempPath(), "unity-persistent-" + Guid.NewGuid().ToString("N"));
					Directory.CreateDirectory(dataPath);
				}
				return dataPath;
			}
			set { dataPath = value; }
		}

		/// <summary>The scene is replaced at the start of the next frame.</summary>
		public static void LoadLevel(string name)
		{
			EngineHost.Note("Application.LoadLevel " + name);
			EngineHost.QueueLoad(name, false, null);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			EngineHost.Note("Application.LoadLevelAsync " + levelName);
			var op = new AsyncOperation();
			EngineHost.QueueLoad(levelName, false, op);
			return op;
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			EngineHost.Note("Application.LoadLevelAdditiveAsync " + levelName);
			var op = new AsyncOperation();
			EngineHost.QueueLoad(levelName, true, op);
			return op;
		}

		public static void OpenURL(string url) { EngineHost.Note("Application.OpenURL " + url); }
		public static void Quit() { EngineHost.Note("Application.Quit"); }
		public static void CaptureScreenshot(string filename) { EngineHost.Note("Application.CaptureScreenshot " + filename); }
	}

	/// <summary>Simulated time: EngineHost.Frame advances it by deltaTime (default 1/30 s) times timeScale.</summary>
	public sealed class Time
	{
		internal const float DefaultStep = 1f / 30f;
		internal static double now, realNow;
		internal static float step = DefaultStep;

		internal static float time { get { return (float)now; } }

		/// <summary>Reads the frame step scaled by timeScale; setting it sets the unscaled step.</summary>
		public static float deltaTime
		{
			get { return step * timeScale; }
			set { step = value; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)realNow; } }

		internal static void Reset()
		{
			now = realNow = 0;
			step = DefaultStep;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}

		internal static void Advance()
		{
			now += step * timeScale;
			realNow += step;
		}
	}

	/// <summary>Lines go to EngineHost.Log and the console; errors carry a prefix.</summary>
	public sealed class Debug
	{
		public static bool isDebugBuild { get; }

		public static void Log(object message) { EngineHost.Note(Text(message)); }
		public static void LogError(object message) { EngineHost.Note("Error: " + Text(message)); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	public sealed class Resources
	{
		/// <summary>The asset the host registered under that path, else a blank placeholder GameObject asset.</summary>
		public static Object Load(string path) { return EngineHost.LoadAsset(path); }

		/// <summary>The registered assets under that folder, in registration order.</summary>
		public static Object[] LoadAll(string path) { return EngineHost.LoadAllAssets(path); }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	/// <summary>
	/// Kept in "PlayerPrefs.txt" under Application.persistentDataPath: read again whenever that path changes
	/// (or after EngineHost.Reset), written by Save (and when the host quits the application).
	/// </summary>
	public sealed class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string loadedFrom;

		static Dictionary<string, object> Values
		{
			get
			{
				string folder = Application.persistentDataPath;
				if (loadedFrom != folder)
				{
					loadedFrom = folder;
					values.Clear();
					string file = Path.Combine(folder, FileName);
					if (File.Exists(file))
						foreach (var line in File.ReadAllLines(file, Encoding.UTF8))
						{
							var parts = line.Split('\t');
							if (parts.Length != 3) continue;
							string key = Unescape(parts[1]), value = Unescape(parts[2]);
							if (parts[0] == "i") values[key] = int.Parse(value, CultureInfo.InvariantCulture);
							else values[key] = value;
						}
				}
				return values;
			}
		}

		internal static void Invalidate() { loadedFrom = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }

		public static void Save()
		{
			var lines = new List<string>();
			foreach (var kv in Values)
				lines.Add((kv.Value is int ? "i" : "s") + "\t" + Escape(kv.Key) + "\t" + Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
			Directory.CreateDirectory(loadedFrom);
			File.WriteAllLines(Path.Combine(loadedFrom, FileName), lines, Encoding.UTF8);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
