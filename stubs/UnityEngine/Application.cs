// Stand-in for the Unity engine's Application, Debug, Screen and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 20, BB10Player = 22 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
	}

	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;
		// Every listener hears each message; RegisterLogCallback keeps one handler.
		public static event LogCallback logMessageReceived;
		internal static void Log(string text, string stackTrace, LogType type) {
			if (logCallback != null) logCallback(text, stackTrace, type);
			if (logMessageReceived != null) logMessageReceived(text, stackTrace, type);
		}

		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		static string dataPath = Path.Combine(Path.GetTempPath(), "unity-persistent-data");
		public static string persistentDataPath { get { Directory.CreateDirectory(dataPath); return dataPath; } set { dataPath = value; } }
		// The scenes of the build settings by index; LoadLevel(int) loads the name at that index. The game starts in the first.
		public static string[] levelNames = { "Main" };
		// Builds a scene's objects when it is loaded (scenes themselves are not written).
		public static Action<string> levelLoader;
		public static string loadedLevelName { get; private set; } = "Main";
		public static bool isQuitting { get; private set; }

		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void ExternalCall(string functionName, params object[] args) { Debug.Log("Application.ExternalCall: " + functionName + "(" + string.Join(", ", args) + ")"); }

		public static void LoadLevel(int index) { LoadLevel(levelNames[index]); }
		// Unloads every object not kept by DontDestroyOnLoad, then builds the named scene.
		public static void LoadLevel(string name) {
			foreach (GameObject go in Scene.objects.ToArray())
				if ((object)go.transform.parentT == null && !go.keepOnLoad) Scene.DestroyNow(go);
			loadedLevelName = name;
			if (levelLoader != null) levelLoader(name);
		}
		public static AsyncOperation LoadLevelAdditiveAsync(string name) {
			if (levelLoader != null) levelLoader(name);
			return new AsyncOperation();
		}

		public static void Quit() {
			isQuitting = true;
			foreach (GameObject go in Scene.objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour) Messages.Call(c, "OnApplicationQuit");
		}
	}

	public static class Debug {
		public static void Log(object message) { Write(LogType.Log, message, ""); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, ""); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write(LogType.Error, message, ""); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }

		static void Write(LogType type, object message, string stackTrace) {
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text + (stackTrace.Length > 0 ? "\n" + stackTrace : ""));
			Application.Log(text, stackTrace, type);
		}
	}

	public static class Screen {
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 160f;
	}

	// Keeps the preferences in a JSON file: {"strings": {..}, "ints": {..}, "floats": {..}}, written on every change.
	public static class PlayerPrefs {
		public static string FilePath = "playerprefs.json";
		static string loadedPath;
		static Store store;

		class Store {
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
		}

		static Store Prefs {
			get {
				if (loadedPath != FilePath) {
					loadedPath = FilePath;
					store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				}
				return store;
			}
		}

		static T Get<T>(Dictionary<string, T> values, string key, T fallback) { T v; return values.TryGetValue(key, out v) ? v : fallback; }
		static void Set<T>(Dictionary<string, T> values, string key, T value) {
			Store s = Prefs;
			s.strings.Remove(key); s.ints.Remove(key); s.floats.Remove(key);
			values[key] = value;
			Save();
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(Prefs.strings, key, defaultValue); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(Prefs.ints, key, defaultValue); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(Prefs.floats, key, defaultValue); }
		public static void SetString(string key, string value) { Set(Prefs.strings, key, value); }
		public static void SetInt(string key, int value) { Set(Prefs.ints, key, value); }
		public static void SetFloat(string key, float value) { Set(Prefs.floats, key, value); }
		public static bool HasKey(string key) { Store s = Prefs; return s.strings.ContainsKey(key) || s.ints.ContainsKey(key) || s.floats.ContainsKey(key); }
		public static void DeleteKey(string key) { Store s = Prefs; s.strings.Remove(key); s.ints.Remove(key); s.floats.Remove(key); Save(); }
		public static void DeleteAll() { loadedPath = FilePath; store = new Store(); Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
	}
}
