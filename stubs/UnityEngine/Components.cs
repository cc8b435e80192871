// Stand-in for UnityEngine (Unity engine): built-in components and assets. Rendering, physics simulation, audio
// output and particle simulation are not rebuilt: these hold their state and answer the queries the code makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	internal interface IFrameTick { void Tick(); }

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor;
		public int cullingMask = -1;
		public RenderTexture targetTexture;
		float _aspect = -1f;
		public int renderCount;
		public float aspect { get { return _aspect > 0f ? _aspect : (float)pixelWidth / pixelHeight; } set { _aspect = value; } }
		public void ResetAspect() { _aspect = -1f; }
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public static Camera main
		{
			get
			{
				return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
			}
		}
		/// <summary>
		/// Render only counts calls, unlike Unity, which draws into targetTexture or the screen.
		/// </summary>
		public void Render() { renderCount++; }

		Vector2 HalfSize(float distance)
		{
			float h = orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector2 half = HalfSize(p.z);
			Vector3 local = new Vector3((p.x * 2f - 1f) * half.x, (p.y * 2f - 1f) * half.y, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			Vector2 half = HalfSize(local.z);
			return new Vector3((local.x / half.x + 1f) * 0.5f, (local.y / half.y + 1f) * 0.5f, local.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z)); }
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : (ScreenToWorldPoint(new Vector3(p.x, p.y, 1f)) - transform.position).normalized;
			return new Ray(origin, dir);
		}
		internal bool Sees(Bounds b)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (b.center - transform.position);
			Vector2 half = HalfSize(Mathf.Max(local.z, nearClipPlane));
			return Mathf.Abs(local.x) <= half.x + b.extents.x && Mathf.Abs(local.y) <= half.y + b.extents.y;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader here, unlike Unity, which returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		internal readonly Dictionary<string, object> props = new Dictionary<string, object>();
		readonly Dictionary<string, string> _tags = new Dictionary<string, string>();
		public Shader shader;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name; renderQueue = source.renderQueue;
			foreach (var kv in source.props) props[kv.Key] = kv.Value;
			foreach (var kv in source._tags) _tags[kv.Key] = kv.Value;
		}
		public Material(string contents) { shader = new Shader { name = contents }; }
		T Get<T>(string n, T def) { return props.TryGetValue(n, out object v) && v is T t ? t : def; }
		/// <summary>A shader's own property list is renderer work; a property counts once it is set, and every shader has _Color and _MainTex.</summary>
		public bool HasProperty(string n) { return props.ContainsKey(n) || n == "_Color" || n == "_MainTex"; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string n, Color v) { props[n] = v; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetFloat(string n, float v) { props[n] = v; }
		public float GetFloat(string n) { return Get(n, 0f); }
		public void SetInt(string n, int v) { props[n] = (float)v; }
		public int GetInt(string n) { return (int)Get(n, 0f); }
		public void SetVector(string n, Vector4 v) { props[n] = v; }
		public Vector4 GetVector(string n) { return Get(n, Vector4.zero); }
		public void SetTexture(string n, Texture v) { props[n] = v; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
		public void SetTextureScale(string n, Vector2 v) { props[n + "_ST_scale"] = v; }
		public Vector2 GetTextureScale(string n) { return Get(n + "_ST_scale", Vector2.one); }
		public void SetOverrideTag(string tag, string val) { _tags[tag] = val; }
		/// <summary>
		/// Only tags set through SetOverrideTag are read, and searchFallbacks is ignored, unlike
		/// Unity, which also reads the tags declared in the shader itself.
		/// </summary>
		public string GetTag(string tag, bool searchFallbacks, string defaultValue = "") { return _tags.TryGetValue(tag, out string v) ? v : defaultValue; }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public Color32[] colors32 = new Color32[0];
		int[] _triangles = new int[0];
		/// <summary>As in Unity, setting the triangles recalculates the bounds.</summary>
		public int[] triangles { get { return _triangles; } set { _triangles = value; RecalculateBounds(); } }
		public Bounds bounds;
		public int vertexCount { get { return vertices.Length; } }
		public void Clear() { Clear(true); }
		public void Clear(bool keepVertexLayout) { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; colors = new Color[0]; colors32 = new Color32[0]; _triangles = new int[0]; }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		internal Mesh Copy()
		{
			Mesh m = new Mesh { vertices = (Vector3[])vertices.Clone(), normals = (Vector3[])normals.Clone(), uv = (Vector2[])uv.Clone(), uv2 = (Vector2[])uv2.Clone(), colors = (Color[])colors.Clone(), colors32 = (Color32[])colors32.Clone(), triangles = (int[])triangles.Clone(), bounds = bounds };
			m.name = name + " Instance";
			return m;
		}
	}

	public sealed class MeshFilter : Component, ICloneFields
	{
		Mesh _mesh;
		bool _instanced;
		public Mesh sharedMesh { get { return _mesh; } set { _mesh = value; _instanced = false; } }
		public Mesh mesh
		{
			get { if (_mesh != null && !_instanced) { _mesh = _mesh.Copy(); _instanced = true; } else if (_mesh == null) { _mesh = new Mesh(); _instanced = true; } return _mesh; }
			set { _mesh = value; _instanced = true; }
		}
		void ICloneFields.CloneFields() { _instanced = false; }
	}

	internal static class BoundsUtil
	{
		public static Bounds ToWorld(Transform t, Bounds local)
		{
			Vector3 c = local.center, e = local.extents;
			Bounds w = new Bounds(t.TransformPoint(c), Vector3.zero);
			for (int i = 0; i < 8; i++)
				w.Encapsulate(t.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
			return w;
		}
	}

	public class Renderer : Component, ICloneFields
	{
		bool _enabled = true;
		Material[] _materials = new Material[0];
		bool _instanced;
		public virtual bool enabled { get { return _enabled; } set { _enabled = value; } }
		public Material sharedMaterial { get { return _materials.Length > 0 ? _materials[0] : null; } set { _materials = new[] { value }; _instanced = false; } }
		public Material material
		{
			get { Instance(); if (_materials.Length == 0) _materials = new[] { new Material((Shader)null) }; return _materials[0]; }
			set { _materials = new[] { value }; _instanced = true; }
		}
		public Material[] materials { get { Instance(); return _materials; } set { _materials = value; _instanced = true; } }
		void Instance()
		{
			if (_instanced) return;
			_materials = _materials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
			_instanced = true;
		}
		void ICloneFields.CloneFields() { _materials = (Material[])_materials.Clone(); _instanced = false; }
		public Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				Bounds local = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
				return BoundsUtil.ToWorld(transform, local);
			}
		}
		/// <summary>Answers from the main camera's view: the bounds overlap what it shows.</summary>
		public bool isVisible
		{
			get { Camera c = Camera.main; return _enabled && gameObject.activeInHierarchy && c != null && c.Sees(bounds); }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
	public class LineRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material, sharedMaterial;
		protected virtual Bounds LocalBounds
		{
			get { MeshFilter mf = GetComponent<MeshFilter>(); return mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(); }
		}
		public Bounds bounds { get { return BoundsUtil.ToWorld(transform, LocalBounds); } }
		/// <summary>Hit test against the collider's world bounds (physics simulation is not rebuilt).</summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy) return false;
			if (!bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
			hit = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
			return true;
		}
	}
	public class PhysicMaterial : Object { }
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		protected override Bounds LocalBounds { get { return new Bounds(center, size); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		/// <summary>
		/// For raycasts the sphere counts as its bounding cube, unlike Unity, which hits the sphere
		/// surface, so rays through the cube's corners hit here.
		/// </summary>
		protected override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }
	}
	/// <summary>
	/// The sharedMesh field is not used: bounds come from a MeshFilter on the same object, whereas
	/// Unity's MeshCollider collides with its assigned mesh.
	/// </summary>
	public class MeshCollider : Collider { public Mesh sharedMesh; }

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.Raycast(ray, out RaycastHit h, maxDistance) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
			return any;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		protected virtual Bounds LocalBounds { get { return new Bounds(offset, Vector3.zero); } }
		public Bounds bounds { get { return BoundsUtil.ToWorld(transform, LocalBounds); } }
		/// <summary>
		/// Tests the axis-aligned world bounds, so circles and polygons count as their bounding
		/// boxes, unlike Unity, which tests the collider's real shape.
		/// </summary>
		public virtual bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		protected override Bounds LocalBounds { get { return new Bounds(offset, size); } }
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		protected override Bounds LocalBounds { get { return new Bounds(offset, Vector3.one * radius * 2f); } }
	}
	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];
		protected override Bounds LocalBounds
		{
			get
			{
				Vector2[] all = points;
				if (all.Length == 0) return new Bounds(offset, Vector3.zero);
				Bounds b = new Bounds(all[0] + offset, Vector3.zero);
				foreach (Vector2 p in all) b.Encapsulate(p + offset);
				return b;
			}
		}
	}

	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public RigidbodyConstraints2D constraints;
	}
	public class ConstantForce2D : Behaviour
	{
		public Vector2 force;
	}

	public class Animator : Behaviour
	{
		public bool applyRootMotion;
		public float speed = 1f;
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetFloat(string name, float v) { parameters[name] = v; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
		/// <summary>
		/// Only records the state name under the "state" key, and no state machine runs, unlike
		/// Unity.
		/// </summary>
		public void Play(string stateName) { parameters["state"] = stateName; }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public class AnimationEvent
	{
		public float time;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
	}

	public sealed class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		public readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	public sealed class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time, speed = 1f, weight;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip == null ? 0f : clip.length; } }
		public float normalizedTime { get { return length == 0f ? 0f : time / length; } set { time = value * length; } }
	}

	public sealed class Animation : Behaviour, IEnumerable, IFrameTick, ICloneFields
	{
		List<AnimationState> _states = new List<AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		public AnimationState this[string name] { get { return _states.FirstOrDefault(s => s.name == name); } }
		public bool isPlaying { get { return _states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public void AddClip(AnimationClip c, string name)
		{
			_states.RemoveAll(s => s.name == name);
			_states.Add(new AnimationState { clip = c, name = name, wrapMode = c.wrapMode });
			if (clip == null) clip = c;
		}
		public IEnumerator GetEnumerator() { return _states.ToList().GetEnumerator(); }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in _states) if (o != s) o.enabled = false;
			s.enabled = true; s.weight = 1f;
			return true;
		}
		/// <summary>
		/// The mode is ignored and the default clip plays, unlike Unity, which uses it to decide
		/// which other states stop.
		/// </summary>
		public bool Play(PlayMode mode) { return Play(); }
		/// <summary>
		/// The fade length is ignored: the state switches at once with weight 1, whereas Unity
		/// blends over fadeLength seconds.
		/// </summary>
		public void CrossFade(string name, float fadeLength = 0.3f) { Play(name); }
		public void CrossFade(string name) { Play(name); }
		public void Stop() { foreach (AnimationState s in _states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (AnimationState s in _states) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }
		/// <summary>
		/// The body is empty, unlike Unity, which applies the pose of the enabled states.
		/// </summary>
		public void Sample() { }
		void IFrameTick.Tick()
		{
			foreach (AnimationState s in _states.Where(s => s.enabled))
			{
				s.time += Time.deltaTime * s.speed;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (s.time >= s.length && w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever) { s.enabled = false; s.time = 0f; }
			}
		}
		void ICloneFields.CloneFields()
		{
			_states = _states.Select(s => new AnimationState { clip = s.clip, name = s.name, time = s.time, speed = s.speed, weight = s.weight, enabled = s.enabled, wrapMode = s.wrapMode }).ToList();
		}
	}
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		public int frequency { get; private set; } = 44100;
		public int channels { get; private set; } = 1;
		public int samples { get { return (int)(length * frequency); } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency, channels = channels, frequency = frequency };
		}
		internal static AudioClip FromWav(byte[] wav)
		{
			int channels = BitConverter.ToInt16(wav, 22), rate = BitConverter.ToInt32(wav, 24), byteRate = BitConverter.ToInt32(wav, 28);
			int pos = 12, data = 0;
			while (pos + 8 <= wav.Length)
			{
				string id = System.Text.Encoding.ASCII.GetString(wav, pos, 4);
				int size = BitConverter.ToInt32(wav, pos + 4);
				if (id == "data") { data = Math.Min(size, wav.Length - pos - 8); break; }
				pos += 8 + size;
			}
			return new AudioClip { channels = channels, frequency = rate, length = byteRate == 0 ? 0f : (float)data / byteRate };
		}
	}

	public class AudioSource : Behaviour, IFrameTick
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time, maxDistance = 500f;
		public bool loop, playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		bool _playing;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		public bool isPlaying { get { return _playing && enabled && gameObject.activeInHierarchy; } }
		public void Play() { if (clip == null) return; _playing = true; time = 0f; }
		/// <summary>
		/// The delay is ignored and playback starts at once, unlike Unity, which waits that many
		/// samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { _playing = false; time = 0f; }
		public void Pause() { _playing = false; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		/// <summary>
		/// The volume scale is ignored, and the clip is only appended to oneShots, so unlike Unity
		/// it never counts toward isPlaying.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { oneShots.Add(c); }
		void IFrameTick.Tick()
		{
			if (!_playing) return;
			time += Time.deltaTime * Mathf.Abs(pitch);
			if (clip != null && time >= clip.length) { if (loop && clip.length > 0f) time %= clip.length; else Stop(); }
		}
	}
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	/// <summary>
	/// Particles exist only through Emit and SetParticles here: Play does not emit, emissionRate is
	/// not used, lifetimes never count down and emitted particles have zero velocity, unlike Unity.
	/// </summary>
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position, velocity;
			public float remainingLifetime, startLifetime, startSize, rotation;
			public Color32 startColor;
			public Color32 color { get { return startColor; } set { startColor = value; } }
			public float size { get { return startSize; } set { startSize = value; } }
		}
		Particle[] _particles = new Particle[0];
		bool _playing;
		public float emissionRate = 10f, startSize = 1f, startLifetime = 5f;
		public Color startColor = Color.white;
		public bool loop = true, playOnAwake = true;
		public int particleCount { get { return _particles.Length; } }
		public bool isPlaying { get { return _playing; } }
		public void Play() { _playing = true; }
		public void Play(bool withChildren) { _playing = true; }
		public void Stop() { _playing = false; }
		public void Stop(bool withChildren) { _playing = false; }
		/// <summary>
		/// Pause acts the same as Stop here.
		/// </summary>
		public void Pause() { _playing = false; }
		public void Clear() { _particles = new Particle[0]; }
		public void Emit(int count)
		{
			_particles = _particles.Concat(Enumerable.Range(0, count).Select(i => new Particle { position = transform.position, startSize = startSize, remainingLifetime = startLifetime, startLifetime = startLifetime, startColor = startColor })).ToArray();
		}
		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(particles.Length, _particles.Length);
			Array.Copy(_particles, particles, n);
			return n;
		}
		public void SetParticles(Particle[] particles, int size) { _particles = particles.Take(size).ToArray(); }
	}

	public class ParticleEmitter : Component
	{
		public struct Emission { public Vector3 pos, velocity; public float size, energy; public Color color; }
		/// <summary>The emits made, in order (particle simulation is not rebuilt).</summary>
		public readonly List<Emission> emitted = new List<Emission>();
		public bool emit = true;
		public float minSize, maxSize, minEnergy, maxEnergy;
		public Vector3 worldVelocity;
		public int particleCount { get { return emitted.Count; } }
		public void Emit() { Emit(1); }
		public void Emit(int count) { for (int i = 0; i < count; i++) Emit(transform.position, worldVelocity, (minSize + maxSize) / 2f, (minEnergy + maxEnergy) / 2f, Color.white); }
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color)
		{
			emitted.Add(new Emission { pos = pos, velocity = velocity, size = size, energy = energy, color = color });
		}
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, ARGB = 0 }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		protected Color[] _pixels = new Color[0];
		protected int _width, _height;
		public virtual int width { get { return _width; } set { _width = value; } }
		public virtual int height { get { return _height; } set { _height = value; } }
		public TextureWrapMode wrapMode;
		protected void Allocate(int w, int h) { _width = w; _height = h; _pixels = new Color[Math.Max(0, w * h)]; }
		/// <summary>Host / renderer stand-in: the pixels as the renderer would leave them (row 0 at the bottom).</summary>
		public Color[] pixels { get { return _pixels; } set { _pixels = value; } }
		public Color GetPixel(int x, int y)
		{
			if (_width == 0 || _height == 0) return Color.clear;
			x = Mathf.Clamp(x, 0, _width - 1); y = Mathf.Clamp(y, 0, _height - 1);
			return _pixels[y * _width + x];
		}
	}

	public class Texture2D : Texture
	{
		public TextureFormat format = TextureFormat.RGBA32;
		public Texture2D(int width, int height) { Allocate(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.format = format; Allocate(width, height); }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < _width && y < _height) _pixels[y * _width + x] = c; }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void ReadPixels(Rect source, int destX, int destY)
		{
			// With no active RenderTexture the pixels read are clear, unlike Unity, which reads
			// from the screen.
			RenderTexture rt = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, rt == null ? Color.clear : rt.GetPixel((int)source.x + x, (int)source.y + y));
		}
		/// <summary>Reads a PNG's size from its header; the image itself is renderer work (pixels stay blank).</summary>
		public bool LoadImage(byte[] data)
		{
			// Only PNG data passes this check, unlike Unity, which also decodes JPEG data.
			if (data.Length < 24 || data[1] != 'P') return false;
			Allocate((data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19], (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23]);
			return true;
		}
		/// <summary>A PNG of the texture's size with blank (zero) pixels.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + _width * 4];
				for (int y = 0; y < _height; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteBE(ihdr, 0, _width); WriteBE(ihdr, 4, _height); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", raw.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static uint Crc(IEnumerable<byte> bytes)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte x in bytes)
			{
				c ^= x;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return c ^ 0xFFFFFFFF;
		}
		static void WriteBE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			WriteBE(head, 0, data.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8); s.Write(data, 0, data.Length);
			byte[] crc = new byte[4];
			WriteBE(crc, 0, (int)Crc(head.Skip(4).Concat(data)));
			s.Write(crc, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTextureFormat format;
		public bool created;
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { Allocate(width, height); this.depth = depth; this.format = format; }
		/// <summary>
		/// Create only sets a flag, unlike Unity, which allocates the texture on the GPU.
		/// </summary>
		public bool Create() { created = true; return true; }
		public bool IsCreated() { return created; }
	}
}
