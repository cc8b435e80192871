// Stand-in for UnityEngine (Unity engine): the host's part, the player loop that Unity runs (used by example/ and tests only).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<Object> objects = new List<Object>();
		internal static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

		public static float deltaTime = 1f / 60f;
		public static string dataPath;
		public static string resourcesPath;
		public static readonly List<string> log = new List<string>();
		public static readonly List<string> openedUrls = new List<string>();
		public static bool echoLog;
		/// <summary>AssetBundles in the stand-in cache, as "url#hash".</summary>
		public static readonly HashSet<string> cachedBundles = new HashSet<string>();

		/// <summary>Destroys every object (OnDestroy runs), then: empty scene, fresh PlayerPrefs / persistentDataPath under a new folder, time 0.</summary>
		public static void Reset(string folder = null, string resources = null)
		{
			foreach (GameObject g in objects.OfType<GameObject>().Where(g => !g._destroyed && g.transform.parent == null).ToList()) g.DestroyNow();
			foreach (Object o in objects.ToList()) o._destroyed = true;
			objects.Clear();
			destroyQueue.Clear();
			log.Clear();
			openedUrls.Clear();
			cachedBundles.Clear();
			dataPath = folder ?? Path.Combine(Path.GetTempPath(), "unity-host-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dataPath);
			resourcesPath = resources ?? Path.Combine(AppContext.BaseDirectory, "Resources");
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			PlayerPrefs.Load();
			Resources.Reset();
			UnityEngine.SceneManagement.SceneManager.Reset();
			UnityEngine.Analytics.Analytics.events.Clear();
			// Unity seeds Random differently at each launch; here every Reset reseeds it with one
			// fixed value, so random draws repeat from test to test.
			Random.InitState(12345);
		}

		/// <summary>One pass of the player loop per frame.</summary>
		public static void Frame(int n = 1)
		{
			// Nothing advances on its own here: each call runs n whole frames back to back, while
			// in Unity the engine drives the player loop itself.
			for (int i = 0; i < n; i++)
			{
				foreach (MonoBehaviour m in Live()) if (!m._started && m.isActiveAndEnabled)
				{
					m._started = true;
					object r = Call(m, "Start", null, out bool _);
					if (r is IEnumerator e) m.StartCoroutine(e);
				}
				// Input events before Update: as Unity, OnMouseDown goes to the collider under the mouse through the main camera.
				if (Input.GetMouseButtonDown(0) && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
					hit.collider.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
				foreach (MonoBehaviour m in Live()) if (m._started && m.isActiveAndEnabled) Call(m, "Update");
				foreach (Component c in objects.OfType<Component>().Where(c => c is IFrameTick && !c._destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)).ToList()) ((IFrameTick)c).Tick();
				foreach (MonoBehaviour m in Live()) foreach (Coroutine c in m._coroutines.ToList()) if (!c.done && c.frame != Time.frameCount && m.isActiveAndEnabled) Step(c);
				foreach (MonoBehaviour m in Live()) if (m._started && m.isActiveAndEnabled) Call(m, "LateUpdate");
				foreach (KeyValuePair<float, Object> d in destroyQueue.Where(d => d.Key <= Time.time).ToList())
				{
					destroyQueue.Remove(d);
					if (d.Value) d.Value.DestroyNow();
				}
				Input.EndFrame();
				Time.EndFrame();
			}
		}

		static List<MonoBehaviour> Live() { return objects.OfType<MonoBehaviour>().Where(m => !m._destroyed).ToList(); }

		internal static IEnumerable<GameObject> SceneObjects() { return objects.OfType<GameObject>().Where(g => !g._destroyed && !g._isAsset && IsInScene(g)).ToList(); }
		internal static IEnumerable<GameObject> Roots() { return SceneObjects().Where(g => g.transform.parent == null); }
		internal static bool IsInScene(Object o)
		{
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			if (g == null) return true;
			return !g.transform.root.gameObject._isAsset;
		}
		internal static bool IsActive(Object o)
		{
			if (o is GameObject g) return g.activeInHierarchy;
			if (o is Behaviour b) return b.isActiveAndEnabled;
			if (o is Component c) return c.gameObject.activeInHierarchy;
			return true;
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go._components.ToList())
				if (c is Behaviour b) { if (nowActive) b.Enable(); else b.Disable(); }
			foreach (Transform t in go.transform._children.ToList())
				if (t.gameObject._activeSelf) ActiveChanged(t.gameObject, nowActive);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (_methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return _methods[key] = m;
		}

		/// <summary>Calls a message by name, whatever its access, as the engine does.</summary>
		public static bool Call(object target, string name, object arg = null)
		{
			Call(target, name, arg, out bool found);
			return found;
		}
		static object Call(object target, string name, object arg, out bool found)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			found = m != null;
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
			try { return m.Invoke(target, ps.Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		internal static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (c.waitFor is WWW w && !w.isDone) return;
				if (c.waitFor is Coroutine inner && !inner.done) return;
				if (c.waitFor is AsyncOperation op && !op.isDone) return;
				if (c.waitUntil > Time.time) return;
				c.waitFor = null;
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; c.stack.Clear(); }
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; c.owner._coroutines.Remove(c); }
					continue;
				}
				object y = e.Current;
				if (y is WaitForSeconds ws) { c.waitUntil = Time.time + ws.seconds; return; }
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (y is WWW || y is Coroutine || y is AsyncOperation) { c.waitFor = y; continue; }
				// Any other yielded value, null included, resumes the coroutine on the next Frame
				// call; Unity resumes WaitForEndOfFrame later in the same frame instead.
				return;
			}
		}
	}
}
