using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Simulates a 1D spring row of surface points, builds a strip mesh over the box collider and
/// pushes points from trigger contacts.
/// </summary>
public class AquariumWater : MonoBehaviour {

	public float AntialiasSize = 5f;

	public int WaveResolution = 256;

	public float VelocityLimit = 40f;

	public float TimeScale = 20f;

	public int IterationsPerFrame = 1;

	public float Damping = 0.05f;

	public Vector2 Tension = new Vector2(0.75f, 0.25f);

	public float InfluenceAttenuationLength = 50f;

	public Vector2 CollisionVelocityScale = new Vector2(0.1f, 0.25f);

	public float SplashSizeMin = 10f;

	public float SplashSizeMax = 20f;

	public float SplashEnergyMin = 1f;

	public float SplashEnergyMax = 2f;

	public float SplashMinVelocity = 10f;

	public float SplashSpeedScale = 1f;

	public float WaterTexFPS = 15f;

	public string WaterTexPath = string.Empty;

	public string WaterLayerPrefix = "Water";

	private ParticleEmitter splash_emitter;

	private BoxCollider2D box_collider;

	private Rect collider_bounds;

	private Material water_material;

	private Material splash_material;

	private Mesh water_mesh;

	private Vector3[] water_verts;

	private Vector2[] water_uvs;

	private WaterPoint[] water_state;

	private Texture2D[] water_frames;

	private int water_frame_id;

	private float water_frame_next_time = -1f;

	public Texture current_tex {
		get {
			return water_frames[water_frame_id];
		}
	}

	private void UpdateWaterFrames() {
		if (water_material == null) {
			return;
		}
		water_material.SetTexture("_WaterTex", current_tex);
		if (splash_material != null) {
			splash_material.SetTexture("_WaterTex", current_tex);
			splash_material.SetTextureScale("_WaterTex", water_material.GetTextureScale("_WaterTex"));
		}
		if (Time.time > water_frame_next_time) {
			// Frames loop in load order; an empty frame array makes the modulo throw.
			water_frame_id = (water_frame_id + 1) % water_frames.Length;
			water_frame_next_time = Time.time + 1f / WaterTexFPS;
		}
	}

	private static Texture2D[] LoadFrames(string path, bool compress = false) {
		Object[] array = Resources.LoadAll(path, typeof(Texture2D));
		Texture2D[] array2 = new Texture2D[array.Length];
		for (int i = 0; i < array.Length; i++) {
			array2[i] = (array[i] as Texture2D);
		}
		return array2;
	}

	/// <summary>
	/// Each column has three vertices: bottom, surface, and surface plus an antialias band whose
	/// colour alpha is zero. With WaveResolution 256 that is 257 columns and 771 vertices.
	/// </summary>
	private Mesh MakeWaveMesh() {
		// At least one segment, so there are always two columns and the divisions by (num - 1)
		// later stay finite.
		int num = Mathf.Max(WaveResolution, 1);
		int num2 = 2;
		int num3 = num2 + 1;
		int num4 = (num + 1) * num3;
		int num5 = num + 1;
		water_state = new WaterPoint[num5];
		water_verts = new Vector3[num4];
		water_uvs = new Vector2[num4];
		Color32[] array = new Color32[num4];
		Color color = Color.white;
		Color color2 = Color.white;
		color2.a = 0f;
		for (int i = 0; i < num5; i++) {
			int num6 = i * num3;
			array[num6] = color;
			array[num6 + 1] = color;
			array[num6 + 2] = color2;
		}
		List<int> list = new List<int>();
		for (int j = 0; j < num; j++) {
			int num7 = j * num3;
			int num8 = num7 + num3;
			// Two quads per column pair: bottom-to-surface body, then surface-to-fade band.
			for (int k = 0; k < num2; k++) {
				list.Add(num7);
				list.Add(num7 + 1);
				list.Add(num8);
				list.Add(num8);
				list.Add(num7 + 1);
				list.Add(num8 + 1);
				num7++;
				num8++;
			}
		}
		water_mesh = new Mesh();
		water_mesh.vertices = water_verts;
		water_mesh.uv = water_uvs;
		water_mesh.triangles = list.ToArray();
		water_mesh.colors32 = array;
		return water_mesh;
	}

	private void UpdateWave(bool recalculate_bounds = false) {
		int num = water_state.Length;
		int num2 = num - 1;
		float num3 = Mathf.Clamp01(Damping);
		float num4 = Mathf.Clamp01(Tension.x);
		float num5 = Mathf.Clamp01(Tension.y);
		// The frame step is split across iterations so more iterations refine the result without
		// speeding the wave up.
		float num6 = TimeScale * Time.deltaTime / (float)IterationsPerFrame;
		for (int i = 0; i < IterationsPerFrame; i++) {
			for (int j = 0; j < num; j++) {
				WaterPoint waterPoint = water_state[j];
				// End points have only one neighbour, which leaves the ends free rather than
				// pinned.
				float num7 = (j > 0) ? (water_state[j - 1].pos - waterPoint.pos) : 0f;
				if (j < num2) {
					num7 += water_state[j + 1].pos - waterPoint.pos;
				}
				// Neighbour pull, minus a restoring pull toward rest, minus velocity damping.
				float num8 = num4 * num7 - num5 * waterPoint.pos - waterPoint.vel * num3;
				waterPoint.vel += num8 * num6;
				waterPoint.vel = Mathf.Clamp(waterPoint.vel, -VelocityLimit, VelocityLimit);
				water_state[j] = waterPoint;
			}
			// Positions move only after every velocity is updated, so each point reads its
			// neighbours' old positions within an iteration.
			for (int k = 0; k < num; k++) {
				WaterPoint waterPoint2 = water_state[k];
				waterPoint2.pos += waterPoint2.vel * num6;
				water_state[k] = waterPoint2;
			}
		}
		Vector3 lossyScale = base.transform.lossyScale;
		// Wave heights are in world units; dividing by the y scale turns them into the mesh's
		// local units.
		float num9 = 1f / lossyScale.y;
		float x = box_collider.offset.x - box_collider.size.x * 0.5f;
		float y = box_collider.offset.y - box_collider.size.y * 0.5f;
		float x2 = box_collider.offset.x + box_collider.size.x * 0.5f;
		float y2 = box_collider.offset.y + box_collider.size.y * 0.5f;
		collider_bounds = Rect.MinMaxRect(x, y, x2, y2);
		Camera main = Camera.main;
		// AntialiasSize pixels converted to world height using the orthographic view: size 5 on a
		// 10-unit-high, 1000-pixel view gives 0.05.
		float num10 = main.orthographicSize * 2f * (AntialiasSize / (float)main.pixelHeight);
		float num11 = num10 * num9;
		float num12 = (x2 - x) / (float)(num - 1);
		float num13 = 1f / (float)(num - 1);
		float num14 = 1f / (y2 - y);
		int num15 = 0;
		Vector3 zero = Vector3.zero;
		zero.x = x;
		zero.y = y;
		Vector2 v = default(Vector2);
		for (int l = 0; l < num; l++) {
			zero.y = y;
			v.y = 0f;
			water_verts[num15] = zero;
			water_uvs[num15] = v;
			num15++;
			// Surface vertex sits at the collider top plus the point's displacement.
			zero.y = y2 + water_state[l].pos * num9;
			v.y = (zero.y - y) * num14;
			water_verts[num15] = zero;
			water_uvs[num15] = v;
			num15++;
			zero.y += num11;
			v.y = (zero.y - y) * num14;
			water_verts[num15] = zero;
			water_uvs[num15] = v;
			num15++;
			zero.x += num12;
			v.x += num13;
		}
		water_mesh.vertices = water_verts;
		water_mesh.uv = water_uvs;
		if (recalculate_bounds) {
			water_mesh.RecalculateBounds();
		}
	}

	private void OnTriggerEnter2D(Collider2D other_collider) {
		ProcessCollision(other_collider, true);
	}

	private void OnTriggerStay2D(Collider2D other_collider) {
		ProcessCollision(other_collider, false);
	}

	private void OnTriggerExit2D(Collider2D other_collider) {
		ProcessCollision(other_collider, true);
	}

	/// <summary>
	/// Converts a contact into velocity kicks on the points under the object and may emit splash
	/// particles; surface_broken forces splash eligibility on enter and exit.
	/// </summary>
	private void ProcessCollision(Collider2D other_collider, bool surface_broken) {
		Transform transform = base.transform;
		Vector3 position = other_collider.transform.position;
		Vector3 vector = transform.InverseTransformPoint(position);
		Vector3 vector2 = vector;
		vector2.y = collider_bounds.yMax;
		vector2 = transform.TransformPoint(vector2);
		// Signed distance of the object's centre from the water top along the water's up axis.
		float num = Vector3.Dot(position - vector2, transform.up);
		float magnitude = other_collider.bounds.extents.magnitude;
		int num2 = water_state.Length;
		int num3 = num2 - 1;
		float num4 = 1f / (float)num3;
		// Object radius as a fraction of the water width, so the affected range is centre plus or
		// minus this fraction.
		float num5 = magnitude / (transform.lossyScale.x * collider_bounds.width);
		float num6 = 1f / num5;
		float num7 = (vector.x - collider_bounds.x) / collider_bounds.width;
		int num8 = Mathf.FloorToInt(Mathf.Clamp01(num7 - num5) * (float)num3);
		int num9 = Mathf.CeilToInt(Mathf.Clamp01(num7 + num5) * (float)num3);
		Vector3 a = Vector3.zero;
		KinematicVelocityTracker component = other_collider.GetComponent<KinematicVelocityTracker>();
		if (component != null) {
			a += component.velocity;
		}
		float num10 = Vector3.Dot(a, transform.up) * CollisionVelocityScale.y;
		float num11 = Vector3.Dot(a, transform.right) * CollisionVelocityScale.x;
		// Objects without a tracker, or stationary ones, do nothing.
		if (Mathf.Max(Mathf.Abs(num11), Mathf.Abs(num10)) <= Mathf.Epsilon) {
			return;
		}
		num = Mathf.Abs(num);
		// Influence decays exponentially once the object is more than its radius from the surface;
		// under 1% it is ignored.
		float num12 = Mathf.Exp(-Mathf.Max(num - magnitude, 0f) / InfluenceAttenuationLength);
		if (num12 < 0.01f) {
			return;
		}
		float num13 = Mathf.Abs(num10);
		float magnitude2 = a.magnitude;
		float num14 = magnitude + num13;
		bool flag = num < num14 || surface_broken;
		float num15 = 1f - Mathf.Clamp01((num - Mathf.Abs(num10)) / num14);
		for (int i = num8; i <= num9; i++) {
			// num16 runs from -1 to 1 across the object's footprint.
			float num16 = Mathf.Clamp(((float)i * num4 - num7) * num6, -1f, 1f);
			// Horizontal motion pushes one side up and the other down via the sine; vertical
			// motion uses a cosine peaking under the centre.
			float num17 = Mathf.Sin(num16 * 3.14159274f);
			float num18 = Mathf.Cos(num16 * 3.14159274f * 0.5f);
			float num19 = (num11 * num17 + num10 * num18) * num12;
			WaterPoint waterPoint = water_state[i];
			waterPoint.vel += num19;
			water_state[i] = waterPoint;
			if (flag && num13 > SplashMinVelocity && splash_emitter != null) {
				// Lifetime shrinks toward the footprint's far edge and with distance from the
				// surface.
				float time = (1f - num16) * num15;
				Vector3 worldPosition = transform.TransformPoint(water_verts[i * 3 + 1]);
				// Pulled toward the camera so splashes draw in front of the water.
				worldPosition.z -= 0.5f;
				Vector3 onUnitSphere = Random.onUnitSphere;
				onUnitSphere.z = 0f;
				onUnitSphere = onUnitSphere.normalized * magnitude2;
				// Doubling positive y and zeroing negative y keeps splashes from heading downward.
				onUnitSphere.y += Mathf.Abs(onUnitSphere.y);
				onUnitSphere.y += num13 * SplashSpeedScale;
				float particleSize = Random.Range(SplashSizeMin, SplashSizeMax);
				float particleEnergy = Random.Range(SplashEnergyMin, SplashEnergyMax) * time;
				splash_emitter.Emit(worldPosition, onUnitSphere, particleSize, particleEnergy, Color.white);
			}
		}
	}

	private void Awake() {
		water_frames = LoadFrames(WaterTexPath);
		Renderer component = GetComponent<Renderer>();
		MeshFilter component2 = GetComponent<MeshFilter>();
		box_collider = GetComponent<BoxCollider2D>();
		if (box_collider == null) {
			// With no collider, one is sized from the mesh bounds; this must happen before
			// MakeWaveMesh replaces that mesh.
			box_collider = base.gameObject.AddComponent<BoxCollider2D>();
			BoxCollider2D boxCollider = box_collider;
			Bounds bounds = component2.sharedMesh.bounds;
			boxCollider.offset = bounds.center;
			BoxCollider2D boxCollider2 = box_collider;
			Bounds bounds2 = component2.sharedMesh.bounds;
			boxCollider2.size = bounds2.size;
		}
		box_collider.isTrigger = true;
		water_material = component.material;
		component2.sharedMesh = MakeWaveMesh();
		Transform transform = base.transform.FindChild("SplashEmitter");
		if (transform != null) {
			splash_emitter = transform.GetComponent<ParticleEmitter>();
			Renderer component3 = splash_emitter.GetComponent<Renderer>();
			splash_material = component3.material;
		}
		if (!string.IsNullOrEmpty(WaterLayerPrefix)) {
			string value = WaterLayerPrefix.ToLowerInvariant();
			// Child objects whose names start with the prefix, ignoring case, share the animated mesh.
			foreach (Transform item in base.transform) {
				if (item.name.ToLowerInvariant().StartsWith(value, System.StringComparison.Ordinal)) {
					MeshFilter component4 = item.GetComponent<MeshFilter>();
					if (component4 != null) {
						component4.sharedMesh = water_mesh;
					}
				}
			}
		}
	}

	private void Start() {
		// Bounds are recalculated only once; later frames keep those bounds even as the surface
		// moves.
		UpdateWave(true);
		UpdateWaterFrames();
	}

	private void Update() {
		UpdateWave();
		UpdateWaterFrames();
	}

	private struct WaterPoint {
		public float pos;

		public float vel;

		public float acc;
	}
}
