// Stand-in for the Unity engine (UnityEngine.Application, PlayerPrefs, Time, Debug, Screen, Input, SystemInfo, Profiler,
// AndroidJavaClass/AndroidJavaObject): written from the calls in src/; not Unity's code. The device parts are
// plain stand-ins of a desktop player with no touches and no Java.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

	public static class Application
	{
		/// <summary>Folder the data folders live in: env UNITY_DATA_DIR, else the working directory.</summary>
		static string DataRoot => Environment.GetEnvironmentVariable("UNITY_DATA_DIR") is string d && d.Length > 0 ? d : Environment.CurrentDirectory;
		static string Folder(string name) { var p = Path.Combine(DataRoot, name); Directory.CreateDirectory(p); return p; }
		public static string persistentDataPath => Folder("PersistentData");
		public static string temporaryCachePath => Folder("TemporaryCache");

		public static RuntimePlatform platform => OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>There is no browser: the URL is printed.</summary>
		public static void OpenURL(string url) => Console.WriteLine("[OpenURL] " + url);

		/// <summary>Sends OnApplicationQuit to the scripts and ends the frame loop (EngineLoop.QuitRequested).</summary>
		public static void Quit()
		{
			if (EngineLoop.QuitRequested) return;
			Lifecycle.Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
			EngineLoop.QuitRequested = true;
		}

		/// <summary>Scenes are not in the repo: loading one clears the scene at the end of the frame (except what
		/// DontDestroyOnLoad keeps), then adds what the host registered for that scene name (RegisterScene), if anything.</summary>
		public static void LoadLevel(string name) { Scene.s_LoadLevelPending = true; Scene.s_PendingLevel = name; }
		/// <summary>An additive load adds the objects that the host registered for that scene name, if anything.</summary>
		public static void LoadLevelAdditive(string name) { if (s_Scenes.TryGetValue(name, out var build)) build(); }
		/// <summary>The host's part (a scene file's part): what a scene of that name holds.</summary>
		public static void RegisterScene(string name, System.Action build) => s_Scenes[name] = build;
		internal static readonly Dictionary<string, System.Action> s_Scenes = new Dictionary<string, System.Action>();
	}

	/// <summary>Small settings kept in the file PlayerPrefs.txt under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static string s_File;

		static Dictionary<string, object> Values
		{
			get
			{
				var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (s_Values != null && s_File == file) return s_Values;
				s_File = file;
				s_Values = new Dictionary<string, object>();
				if (File.Exists(file))
					foreach (var line in File.ReadAllLines(file, Encoding.UTF8))
					{
						var p = line.Split('\t');
						if (p.Length != 3) continue;
						var key = Unescape(p[1]); var v = Unescape(p[2]);
						s_Values[key] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
					}
				return s_Values;
			}
		}
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static void Set(string key, object value) { lock (typeof(PlayerPrefs)) { Values[key] = value; Save(); } }
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) { lock (typeof(PlayerPrefs)) { Values.Remove(key); Save(); } }
		public static void DeleteAll() { lock (typeof(PlayerPrefs)) { Values.Clear(); Save(); } }
		public static void Save()
		{
			lock (typeof(PlayerPrefs))
			{
				var values = Values;
				File.WriteAllLines(s_File, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t"
					+ Escape(kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString())), Encoding.UTF8);
			}
		}
	}

	/// <summary>Frame time of EngineLoop: each frame is 1/30 s.</summary>
	public static class Time
	{
		internal static double s_Time;
		static int s_FrameCount;
		internal static void SetFrame(int frame) { s_FrameCount = frame; s_Time = frame * (double)EngineLoop.FrameTime; }

		public static float time => (float)s_Time;
		public static float deltaTime => EngineLoop.FrameTime;
		public static float realtimeSinceStartup => (float)s_Time;
		public static float fixedDeltaTime { get; set; } = EngineLoop.FrameTime;
		public static int frameCount => s_FrameCount;
	}

	/// <summary>The log: Log to standard output, warnings, errors and exceptions to standard error.</summary>
	public static class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("[Warning] " + message);
		public static void LogError(object message) => Console.Error.WriteLine("[Error] " + message);
		public static void LogException(Exception exception) => Console.Error.WriteLine("[Exception] " + exception);
	}

	/// <summary>A phone screen in portrait.</summary>
	public static class Screen
	{
		public static int width => orientation == ScreenOrientation.LandscapeLeft || orientation == ScreenOrientation.LandscapeRight ? 1136 : 640;
		public static int height => width == 640 ? 1136 : 640;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}

	public enum KeyCode { None = 0, Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

	/// <summary>No keyboard, no touches: a key is down only for the frame after the host's EngineLoop.PressKey; the gyroscope is off and reads rest.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) => s_Pressed.Contains(key);
		public static bool multiTouchEnabled { get; set; }
		public static Gyroscope gyro { get; } = new Gyroscope();
	}

	public sealed class Gyroscope
	{
		internal Gyroscope() { }
		public bool enabled { get; set; }
		public Vector3 gravity => new Vector3(0, -1, 0);
	}

	public static class SystemInfo
	{
		public static string deviceModel => "Stand-in Player";
		public static string operatingSystem => Environment.OSVersion.VersionString;
		/// <summary>Memory of the machine, in MB.</summary>
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
	}

	public static class Profiler
	{
		/// <summary>Bytes of the managed heap in use.</summary>
		public static uint usedHeapSize => (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue);
	}

	/// <summary>A Java object on Android; there is no Java here, so a call only goes into <see cref="Calls"/>
	/// (what a device plug-in was asked to do, e.g. the notifications scheduled) and answers the default value.</summary>
	public class AndroidJavaObject
	{
		/// <summary>Every Call/CallStatic made, in order: (Java class, method, arguments). Reset by EngineLoop.Reset.</summary>
		public static readonly List<(string ClassName, string Method, object[] Args)> Calls = new List<(string, string, object[])>();
		readonly string m_ClassName;
		public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }
		T Record<T>(string methodName, object[] args) { lock (Calls) Calls.Add((m_ClassName, methodName, args)); return default(T); }
		public void Call(string methodName, params object[] args) => Record<object>(methodName, args);
		public T Call<T>(string methodName, params object[] args) => Record<T>(methodName, args);
		public void CallStatic(string methodName, params object[] args) => Record<object>(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) => Record<T>(methodName, args);
		public T GetStatic<T>(string fieldName) => default(T);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
