// Stand-in for the Unity engine's runtime services (UnityEngine, UnityEngine.SceneManagement): Time, Input,
// Application, Debug, PlayerPrefs kept in a file, Resources read from the shipped files, and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0f;
			timeScale = 1f;
			frameCount = 0;
		}

		/// <summary>
		/// Time moves only when the host calls this with its own step; realtimeSinceStartup sums
		/// those steps instead of reading the wall clock as Unity does.
		/// </summary>
		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			realtimeSinceStartup += dt;
		}
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, L = 108 }

	/// The mouse and keys are what the host sets for the frame.
	public static class Input
	{
		public static Vector3 mousePosition { get; set; }
		/// Held state of the left mouse button, set by the host.
		public static bool mouseHeld;
		/// <summary>
		/// Always 0 here, so there is no touch input, while Unity reports the fingers on the
		/// screen.
		/// </summary>
		public static int touchCount { get { return 0; } }
		static bool s_Prev, s_Down, s_Up;
		static readonly HashSet<KeyCode> s_Queued = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();

		/// Presses a key for one frame: down in the next frame, up in the one after.
		public static void PressKey(KeyCode key) { s_Queued.Add(key); }

		internal static void Reset()
		{
			mouseHeld = s_Prev = s_Down = s_Up = false;
			mousePosition = new Vector3(0f, 0f, 0f);
			s_Queued.Clear(); s_KeysDown.Clear(); s_KeysUp.Clear();
		}

		internal static void BeginFrame()
		{
			s_Down = mouseHeld && !s_Prev;
			s_Up = !mouseHeld && s_Prev;
			s_Prev = mouseHeld;
			s_KeysUp.Clear();
			s_KeysUp.UnionWith(s_KeysDown);
			s_KeysDown.Clear();
			s_KeysDown.UnionWith(s_Queued);
			s_Queued.Clear();
		}

		/// <summary>
		/// Only the left button (0) is ever reported, while Unity also reports the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Prev; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }
	}

	public enum RuntimePlatform { OSXPlayer = 1, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>
		/// Platform, language and identifier are fixed values here, while Unity reports the running
		/// device and build.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static bool isPlaying { get { return true; } }
		public static string identifier { get { return "com.example.shopgame"; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath
		{
			get { return Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "save"); }
		}
		/// <summary>
		/// Only prints the URL, while Unity opens it in the system's handler.
		/// </summary>
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
		internal static void Log(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }
	}

	public static class Debug
	{
		static void Write(string tag, object message, LogType type, string stack = "")
		{
			string text = message?.ToString() ?? "Null";
			Console.Error.WriteLine(tag + text);
			Application.Log(text, stack, type);
		}
		public static void Log(object message) { Write("", message, LogType.Log); }
		public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args), LogType.Log); }
		public static void LogWarning(object message) { Write("Warning: ", message, LogType.Warning); }
		public static void LogError(object message) { Write("Error: ", message, LogType.Error); }
		public static void LogException(Exception exception) { Write("Exception: ", exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace); }
	}

	/// Keys are kept in one file under Application.persistentDataPath, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> s_Values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (s_Values == null)
					s_Values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				return s_Values;
			}
		}

		internal static void Reload() { s_Values = null; }

		static void Set(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			// Writes the file at once, while Unity writes PlayerPrefs to disk on Save or when the
			// application quits.
			Save();
		}

		static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	/// Text comes from the files shipped in Resources/ beside the binaries. A prefab, atlas, clip or texture
	/// that is not on disk is a blank placeholder named after the last part of the path; a prefab placeholder
	/// is a template that runs no lifecycle until it is instantiated.
	public static class Resources
	{
		/// The host adds the game scripts that a prefab carries.
		public static Action<string, GameObject> prefabBuilder;
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static readonly string[] s_TextExtensions = { ".csv", ".txt", ".json", ".bytes" };

		internal static void Clear() { s_Cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		/// <summary>
		/// A missing prefab, Component or other asset type yields a placeholder rather than null as
		/// in Unity; only a TextAsset with no file gives null.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.FullName;
			if (s_Cache.TryGetValue(key, out Object cached) && cached) return cached;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Object result = null;
			string file = FindText(path);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
				result = new TextAsset { name = name, text = File.ReadAllText(file) };
			else if (type == typeof(Object) || type == typeof(GameObject))
			{
				GameObject go = new GameObject(name, true);
				prefabBuilder?.Invoke(path, go);
				result = go;
			}
			else if (typeof(Component).IsAssignableFrom(type))
				result = new GameObject(name, true).AddComponent(type);
			else if (type != typeof(TextAsset))
			{
				result = (Object)Activator.CreateInstance(type, true);
				result.name = name;
			}
			if (result != null) s_Cache[key] = result;
			return result;
		}

		static string FindText(string path)
		{
			string baseDir = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string ext in s_TextExtensions)
				if (File.Exists(Path.Combine(baseDir, path + ext))) return Path.Combine(baseDir, path + ext);
			return null;
		}

		/// <summary>
		/// Unloads nothing and returns an operation with m_DoneFrame set to 0, while Unity frees
		/// assets that nothing refers to.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_DoneFrame = 0 }; }
	}
}

namespace UnityEngine.SceneManagement
{
	/// Loading a scene destroys every root object not kept by DontDestroyOnLoad, then the host builds it.
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName, null); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.LoadScene(sceneName, op);
			return op;
		}
	}
}
