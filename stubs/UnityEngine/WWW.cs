// Stand-in for UnityEngine (Unity engine): WWW (a real HTTP GET), AssetBundle, AssetBundleManifest, Caching, Hash128.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		/// <summary>Setting: when set (e.g. "http://127.0.0.1:8765"), a request for http://host/path goes to {redirectTo}/host/path.
		/// Read from the environment variable WWW_REDIRECT at start.</summary>
		public static string redirectTo = Environment.GetEnvironmentVariable("WWW_REDIRECT");
		readonly Task _task;
		byte[] _bytes;
		string _error;
		AssetBundle _bundle;
		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			_task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = await _client.GetAsync(Map(url));
					byte[] body = await r.Content.ReadAsByteArrayAsync();
					if (r.IsSuccessStatusCode) _bytes = body; else _error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { _error = e.InnerException?.Message ?? e.Message; }
			});
		}
		static string Map(string url)
		{
			if (string.IsNullOrEmpty(redirectTo) || !Uri.TryCreate(url, UriKind.Absolute, out Uri u) || !u.Scheme.StartsWith("http")) return url;
			return redirectTo.TrimEnd('/') + "/" + u.Host + u.PathAndQuery;
		}
		public bool isDone { get { return _task.IsCompleted; } }
		/// <summary>
		/// Only 0 before the request finishes and 1 after it; Unity reports the fraction downloaded
		/// so far.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { _task.Wait(); return _error; } }
		public byte[] bytes { get { _task.Wait(); return _bytes ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public AssetBundle assetBundle { get { if (_bundle == null && error == null) _bundle = AssetBundle.FromBytes(bytes); return _bundle; } }
		/// <summary>
		/// Does nothing here, so the background request still runs to its end; in Unity, Dispose
		/// aborts a pending download.
		/// </summary>
		public void Dispose() { }
	}

	public struct Hash128
	{
		readonly string _hex;
		public Hash128(string hex) { _hex = hex ?? ""; }
		public static Hash128 Parse(string hex) { return new Hash128(hex); }
		public override string ToString() { return _hex ?? ""; }
		public override bool Equals(object o) { return o is Hash128 h && h.ToString() == ToString(); }
		public override int GetHashCode() { return ToString().GetHashCode(); }
		public static bool operator ==(Hash128 a, Hash128 b) { return a.Equals(b); }
		public static bool operator !=(Hash128 a, Hash128 b) { return !a.Equals(b); }
	}

	/// <summary>An AssetBundle here is a JSON object: asset name -> asset. "AssetBundleManifest" holds bundle name -> hash.</summary>
	public class AssetBundle : Object
	{
		JObject _assets = new JObject();
		internal static AssetBundle FromBytes(byte[] data)
		{
			try { return new AssetBundle { _assets = JObject.Parse(Encoding.UTF8.GetString(data)) }; }
			catch (Newtonsoft.Json.JsonException) { return null; }
		}
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		public Object LoadAsset(string name, Type type)
		{
			JToken t = _assets[name];
			if (t == null) return null;
			if (name == "AssetBundleManifest") return new AssetBundleManifest { name = name, hashes = t.ToObject<Dictionary<string, string>>() };
			return new TextAsset { name = name, text = t.ToString(), bytes = Encoding.UTF8.GetBytes(t.ToString()) };
		}
		public void Unload(bool unloadAllLoadedObjects) { Destroy(this); }
	}

	public class AssetBundleManifest : Object
	{
		internal Dictionary<string, string> hashes = new Dictionary<string, string>();
		public Hash128 GetAssetBundleHash(string assetBundleName) { return hashes.TryGetValue(assetBundleName, out string h) ? new Hash128(h) : new Hash128(""); }
	}

	public static class Caching
	{
		/// <summary>
		/// Always true here; in Unity the cache can report false until it has been set up.
		/// </summary>
		public static bool ready { get { return true; } }
		public static bool IsVersionCached(string url, Hash128 hash) { return Host.cachedBundles.Contains(url + "#" + hash); }
		public static bool IsVersionCached(string url, int version) { return Host.cachedBundles.Contains(url + "#" + version); }
	}
}
