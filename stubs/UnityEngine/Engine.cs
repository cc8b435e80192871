// Stand-in for UnityEngine (Unity engine): Time, Input, Screen, Application, PlayerPrefs, Resources, Debug,
// SceneManager, Analytics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class Time
	{
		static float _unscaled;
		public static float time { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }
		public static float deltaTime { get { return Host.deltaTime * timeScale; } }
		internal static void Reset() { time = 0f; _unscaled = 0f; timeScale = 1f; frameCount = 0; }
		internal static void EndFrame() { time += deltaTime; _unscaled += Host.deltaTime; frameCount++; }
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0 = 323, Mouse1, Mouse2 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();
		static readonly bool[] _buttons = new bool[3], _buttonsDown = new bool[3], _buttonsUp = new bool[3];
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static bool multiTouchEnabled;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }
		public static bool GetMouseButton(int button) { return _buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return _buttonsDown[button]; }
		public static bool GetMouseButtonUp(int button) { return _buttonsUp[button]; }
		public static void ResetInputAxes() { _down.Clear(); _up.Clear(); Array.Clear(_buttonsDown, 0, 3); Array.Clear(_buttonsUp, 0, 3); }

		/// <summary>Host: press or release a key for the coming frame.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && _keys.Add(key)) _down.Add(key);
			if (!pressed && _keys.Remove(key)) _up.Add(key);
		}
		/// <summary>Host: press or release a mouse button for the coming frame.</summary>
		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed && !_buttons[button]) _buttonsDown[button] = true;
			if (!pressed && _buttons[button]) _buttonsUp[button] = true;
			_buttons[button] = pressed;
		}
		internal static void EndFrame() { ResetInputAxes(); }
		internal static void Reset()
		{
			_keys.Clear(); ResetInputAxes(); Array.Clear(_buttons, 0, 3);
			mousePosition = Vector3.zero; acceleration = Vector3.zero; multiTouchEnabled = false; touches = new Touch[0];
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public sealed class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		/// <summary>
		/// Defaults to a fixed 1920 by 1080 screen at 160 dpi instead of reporting a real display
		/// as Unity does; these values change only when code assigns them.
		/// </summary>
		public static int width = 1920, height = 1080, sleepTimeout = -2;
		public static float dpi = 160f;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait, autorotateToPortraitUpsideDown;
		internal static void Reset()
		{
			width = 1920; height = 1080; sleepTimeout = -2; dpi = 160f; orientation = ScreenOrientation.LandscapeLeft;
			autorotateToLandscapeLeft = autorotateToLandscapeRight = autorotateToPortrait = autorotateToPortraitUpsideDown = false;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string version = "1.0";
		public static string identifier = "";
		public static string persistentDataPath { get { return Host.dataPath; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		/// <summary>
		/// Only records the URL in Host.openedUrls, whereas Unity hands the URL to the system to
		/// open.
		/// </summary>
		public static void OpenURL(string url) { Host.openedUrls.Add(url); }
		/// <summary>
		/// Only adds a log entry and keeps running, whereas Unity closes the running player.
		/// </summary>
		public static void Quit() { Host.log.Add("Application.Quit"); }
		/// <summary>The renderer is not rebuilt: writes a blank PNG of the screen size times superSize.</summary>
		public static void CaptureScreenshot(string filename, int superSize = 1)
		{
			if (superSize < 1) superSize = 1;
			Texture2D t = new Texture2D(Screen.width * superSize, Screen.height * superSize);
			File.WriteAllBytes(Path.IsPathRooted(filename) ? filename : Path.Combine(Host.dataPath, filename), t.EncodeToPNG());
		}
		internal static void Reset() { targetFrameRate = -1; systemLanguage = SystemLanguage.English; platform = RuntimePlatform.Android; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> _prefs = new Dictionary<string, object>();
		static string FilePath { get { return Path.Combine(Host.dataPath, "playerprefs.json"); } }
		internal static void Load()
		{
			_prefs = File.Exists(FilePath)
				? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
				: new Dictionary<string, object>();
		}
		public static bool HasKey(string key) { return _prefs.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return _prefs.TryGetValue(key, out object v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return _prefs.TryGetValue(key, out object v) && (v is double || v is float) ? Convert.ToSingle(v) : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return _prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		/// <summary>
		/// Writes the whole preferences file on every set, whereas Unity keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { _prefs[key] = (long)value; Save(); }
		public static void SetFloat(string key, float value) { _prefs[key] = (double)value; Save(); }
		public static void SetString(string key, string value) { _prefs[key] = value; Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(_prefs)); }
	}


	public static class Debug
	{
		public static bool isDebugBuild = true;
		static void Write(string kind, object message)
		{
			string line = kind + message;
			Host.log.Add(line);
			if (Host.echoLog) Console.WriteLine(line);
		}
		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context object is ignored, and the message goes to Host.log instead of the Unity
		/// console.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception e) { Write("Exception: ", e); }
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Reports completion at once with full progress, whereas a Unity AsyncOperation finishes
		/// and updates its progress over later frames.
		/// </summary>
		public bool isDone = true;
		public float progress = 1f;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
	}

	public static class Resources
	{
		public static int unloadUnusedAssetsCalls;
		static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
		internal static void Reset() { _cache.Clear(); unloadUnusedAssetsCalls = 0; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			if (_cache.TryGetValue(key, out Object cached) && cached) return cached;
			string dir = Path.Combine(Host.resourcesPath, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
			if (file == null) return null;
			Object o = LoadFile(file, type);
			if (o != null) _cache[key] = o;
			return o;
		}
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(Host.resourcesPath, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), type)).Where(o => o != null).ToArray();
		}
		public static Object[] FindObjectsOfTypeAll(Type type) { return Host.objects.Where(o => type.IsInstanceOfType(o) && !o._destroyed).ToArray(); }
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }
		/// <summary>
		/// Only counts calls and unloads nothing, unlike Unity, which frees assets that nothing
		/// references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { unloadUnusedAssetsCalls++; return new AsyncOperation(); }

		static Object LoadFile(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string name = Path.GetFileNameWithoutExtension(file);
			Object o;
			if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject))
				o = ReadAsset(File.ReadAllText(file), type);
			else if (ext == ".wav" && type.IsAssignableFrom(typeof(AudioClip)))
				o = AudioClip.FromWav(File.ReadAllBytes(file));
			else if (ext == ".png" && type.IsAssignableFrom(typeof(Texture2D)))
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(File.ReadAllBytes(file));
				o = t;
			}
			else if (ext == ".prefab" && type.IsAssignableFrom(typeof(GameObject)))
			{
				// A prefab file gives an empty GameObject named after the file, with none of the
				// prefab's components or children that Unity would load.
				GameObject g = new GameObject(name);
				g._isAsset = true;
				o = g;
			}
			else if (ext == ".mat" && type.IsAssignableFrom(typeof(Material))) o = new Material((Shader)null);
			else if (type.IsAssignableFrom(typeof(TextAsset)) && (ext == ".txt" || ext == ".json" || ext == ".bytes" || ext == ".xml" || ext == ".csv"))
				o = new TextAsset { text = File.ReadAllText(file), bytes = File.ReadAllBytes(file) };
			else return null;
			o.name = name;
			return o;
		}

		/// <summary>A ScriptableObject asset is the JSON of its serialized fields (public, and private [SerializeField]).</summary>
		public static ScriptableObject ReadAsset(string json, Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			JsonConvert.PopulateObject(json, so, SerializedFields.Settings);
			Host.Call(so, "Awake");
			Host.Call(so, "OnEnable");
			return so;
		}
	}

	/// <summary>Unity's serialization rule for JSON: public fields and [SerializeField] private fields, no properties.</summary>
	public class SerializedFields : DefaultContractResolver
	{
		public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new SerializedFields(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			Converters = { new Newtonsoft.Json.Converters.StringEnumConverter() }
		};
		protected override List<MemberInfo> GetSerializableMembers(Type objectType)
		{
			List<MemberInfo> list = new List<MemberInfo>();
			for (Type t = objectType; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.Name.Contains("<"))
						list.Add(f);
			return list;
		}
		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty p = base.CreateProperty(member, memberSerialization);
			p.Readable = p.Writable = true;
			return p;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.All)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8f) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>Host: the scenes of the build, by index.</summary>
		public static readonly List<string> scenesInBuild = new List<string>();
		static Scene _active;
		public static readonly List<int> loaded = new List<int>();
		internal static void Reset() { scenesInBuild.Clear(); loaded.Clear(); _active = new Scene { name = "", buildIndex = 0 }; }
		public static Scene GetActiveScene() { return _active; }
		public static void LoadScene(int sceneBuildIndex)
		{
			string name = sceneBuildIndex >= 0 && sceneBuildIndex < scenesInBuild.Count ? scenesInBuild[sceneBuildIndex] : "Scene" + sceneBuildIndex;
			Load(name, sceneBuildIndex);
		}
		public static void LoadScene(string sceneName)
		{
			// A name that is not in scenesInBuild still loads here, with build index -1, whereas
			// Unity reports an error and loads nothing.
			Load(sceneName, scenesInBuild.IndexOf(sceneName));
		}
		/// <summary>
		/// Loads at once and returns an operation that is already done, whereas Unity loads the
		/// scene asynchronously over later frames.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); return new AsyncOperation(); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
		/// <summary>Host: make a scene active without loading (the scene that is already open).</summary>
		public static void SetActiveScene(string name, int buildIndex) { _active = new Scene { name = name, buildIndex = buildIndex }; }
		static void Load(string name, int index)
		{
			// Destroys every root object not marked to be kept and switches the active scene
			// within this call, without creating any scene content; Unity completes a LoadScene
			// call in the next frame.
			foreach (GameObject g in Host.Roots().ToList()) if (!g._dontDestroy) Object.Destroy(g);
			loaded.Add(index);
			_active = new Scene { name = name, buildIndex = index };
			Debug.Log("LoadScene " + index + " " + name);
		}
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }
	public static class Analytics
	{
		/// <summary>The events recorded, in order (the service is not rebuilt).</summary>
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();
		public static AnalyticsResult CustomEvent(string customEventName)
		{
			return CustomEvent(customEventName, new Dictionary<string, object>());
		}
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			// Stores a copy of the event data and always returns Ok, instead of sending the event
			// to the analytics service as Unity does.
			events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, new Dictionary<string, object>(eventData ?? new Dictionary<string, object>())));
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static T FromJson<T>(string json)
		{
			try { return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json, SerializedFields.Settings); }
			catch (Newtonsoft.Json.JsonException e) { throw new ArgumentException(e.Message); }
		}
		public static string ToJson(object obj, bool prettyPrint = false)
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject(obj, prettyPrint ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None, SerializedFields.Settings);
		}
	}
}
