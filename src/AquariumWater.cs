/*
 * Renders and animates a 2D water surface inside a trigger BoxCollider2D as a chain of
 * spring-coupled columns, each a bottom, surface and fading fringe vertex. Awake loads the texture
 * frames, builds the mesh (which also sizes water_state, water_verts and water_uvs) and hands it
 * to child layers; Start then fills the vertices and bounds, and each Update steps the springs and
 * advances the texture frame. Trigger callbacks push column velocities using the other object's
 * KinematicVelocityTracker and may emit splash particles at the surface vertices the last
 * UpdateWave wrote, and they use the collider_bounds that UpdateWave stores.
 */
using System.Collections.Generic;
using UnityEngine;

public class AquariumWater : MonoBehaviour {

	/// <summary>
	/// Height in screen pixels of the fringe band above the surface, converted to world units
	/// through the main camera in UpdateWave.
	/// </summary>
	public float AntialiasSize = 5f;

	/// <summary>
	/// Number of segments across the width; the mesh gets WaveResolution + 1 columns.
	/// </summary>
	public int WaveResolution = 256;

	/// <summary>
	/// Symmetric clamp on every column's velocity after each integration step.
	/// </summary>
	public float VelocityLimit = 40f;

	/// <summary>
	/// Multiplies Time.deltaTime to give the simulation step, which is then split across
	/// IterationsPerFrame.
	/// </summary>
	public float TimeScale = 20f;

	public int IterationsPerFrame = 1;

	public float Damping = 0.05f;

	/// <summary>
	/// x pulls a column toward its neighbours and y pulls it back to rest height; each is clamped
	/// to 0..1 before use.
	/// </summary>
	public Vector2 Tension = new Vector2(0.75f, 0.25f);

	/// <summary>
	/// Distance past the object's radius over which a collision's push falls by a factor of e.
	/// </summary>
	public float InfluenceAttenuationLength = 50f;

	/// <summary>
	/// x scales the sideways and y the vertical component of the colliding object's velocity.
	/// </summary>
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

	/// <summary>
	/// Stays null when there is no child named SplashEmitter, which turns off splashes.
	/// </summary>
	private ParticleEmitter splash_emitter;

	private BoxCollider2D box_collider;

	private Rect collider_bounds;

	private Material water_material;

	private Material splash_material;

	private Mesh water_mesh;

	private Vector3[] water_verts;

	private Vector2[] water_uvs;

	/// <summary>
	/// One entry per mesh column, in the same left-to-right order as the vertex columns.
	/// </summary>
	private WaterPoint[] water_state;

	private Texture2D[] water_frames;

	/// <summary>
	/// Index into water_frames of the texture currently shown.
	/// </summary>
	private int water_frame_id;

	/// <summary>
	/// Starts negative so the first UpdateWaterFrames call advances the frame.
	/// </summary>
	private float water_frame_next_time = -1f;

	/// <summary>
	/// Returns the frame UpdateWaterFrames has selected.
	/// </summary>
	public Texture current_tex {
		get {
			return water_frames[water_frame_id];
		}
	}

	/// <summary>
	/// Applies the current frame before advancing, so a change shows on the next call; with
	/// WaterTexFPS 15 the frame changes about every 0.067 s, and at most once per call.
	/// </summary>
	private void UpdateWaterFrames() {
		if (water_material == null) {
			return;
		}
		water_material.SetTexture("_WaterTex", current_tex);
		if (splash_material != null) {
			splash_material.SetTexture("_WaterTex", current_tex);
			// Copies the water tiling so splash particles sample the texture at the same scale.
			splash_material.SetTextureScale("_WaterTex", water_material.GetTextureScale("_WaterTex"));
		}
		if (Time.time > water_frame_next_time) {
			water_frame_id = (water_frame_id + 1) % water_frames.Length;
			water_frame_next_time = Time.time + 1f / WaterTexFPS;
		}
	}

	/// <summary>
	/// Frames come in the order Resources.LoadAll returns them.
	/// </summary>
	private static Texture2D[] LoadFrames(string path, bool compress = false) {
		Object[] assets = Resources.LoadAll(path, typeof(Texture2D));
		Texture2D[] frames = new Texture2D[assets.Length];
		for (int i = 0; i < assets.Length; i++) {
			frames[i] = (assets[i] as Texture2D);
		}
		return frames;
	}

	/// <summary>
	/// Each column holds three vertices (bottom, surface, fringe), and two quad bands join
	/// neighbouring columns; WaveResolution 256 gives 257 columns, 771 vertices and 1024 triangles.
	/// Positions stay zero until UpdateWave fills them.
	/// </summary>
	private Mesh MakeWaveMesh() {
		// At least one segment, so there are always two columns and the divisions by (points - 1)
		// later stay finite.
		int segments = Mathf.Max(WaveResolution, 1);
		// Band 0 runs bottom to surface and band 1 runs surface to fringe.
		int bands = 2;
		int vertsPerColumn = bands + 1;
		int vertCount = (segments + 1) * vertsPerColumn;
		int columns = segments + 1;
		water_state = new WaterPoint[columns];
		water_verts = new Vector3[vertCount];
		water_uvs = new Vector2[vertCount];
		Color32[] colors = new Color32[vertCount];
		Color opaque = Color.white;
		Color clear = Color.white;
		clear.a = 0f;
		// The fringe vertex is fully transparent, so band 1 fades out above the surface.
		for (int i = 0; i < columns; i++) {
			int first = i * vertsPerColumn;
			colors[first] = opaque;
			colors[first + 1] = opaque;
			colors[first + 2] = clear;
		}
		List<int> triangles = new List<int>();
		for (int j = 0; j < segments; j++) {
			int left = j * vertsPerColumn;
			int right = left + vertsPerColumn;
			for (int k = 0; k < bands; k++) {
				triangles.Add(left);
				triangles.Add(left + 1);
				triangles.Add(right);
				triangles.Add(right);
				triangles.Add(left + 1);
				triangles.Add(right + 1);
				left++;
				right++;
			}
		}
		water_mesh = new Mesh();
		water_mesh.vertices = water_verts;
		water_mesh.uv = water_uvs;
		water_mesh.triangles = triangles.ToArray();
		water_mesh.colors32 = colors;
		return water_mesh;
	}

	/// <summary>
	/// Semi-implicit Euler: all velocities are computed from the current positions first, and only
	/// then are positions moved, so every column in an iteration sees its neighbours' heights from
	/// before that iteration.
	/// </summary>
	private void UpdateWave(bool recalculate_bounds = false) {
		int points = water_state.Length;
		int last = points - 1;
		float damping = Mathf.Clamp01(Damping);
		float neighbourTension = Mathf.Clamp01(Tension.x);
		float restTension = Mathf.Clamp01(Tension.y);
		// With TimeScale 20, deltaTime 1/60 and one iteration, step ≈ 0.333.
		float step = TimeScale * Time.deltaTime / IterationsPerFrame;
		for (int i = 0; i < IterationsPerFrame; i++) {
			for (int j = 0; j < points; j++) {
				WaterPoint waterPoint = water_state[j];
				// End columns have only one neighbour, so they feel half the coupling.
				float neighbourPull = (j > 0) ? (water_state[j - 1].pos - waterPoint.pos) : 0f;
				if (j < last) {
					neighbourPull += water_state[j + 1].pos - waterPoint.pos;
				}
				// Neighbour pull, minus a spring back to height zero, minus damping that opposes
				// the velocity.
				float accel = neighbourTension * neighbourPull - restTension * waterPoint.pos - waterPoint.vel * damping;
				waterPoint.vel += accel * step;
				waterPoint.vel = Mathf.Clamp(waterPoint.vel, -VelocityLimit, VelocityLimit);
				water_state[j] = waterPoint;
			}
			for (int k = 0; k < points; k++) {
				WaterPoint waterPoint2 = water_state[k];
				waterPoint2.pos += waterPoint2.vel * step;
				water_state[k] = waterPoint2;
			}
		}
		// Heights are kept in world units, and dividing by lossyScale.y turns them into local mesh
		// units.
		Vector3 lossyScale = base.transform.lossyScale;
		float invScaleY = 1f / lossyScale.y;
		float xMin = box_collider.offset.x - box_collider.size.x * 0.5f;
		float yMin = box_collider.offset.y - box_collider.size.y * 0.5f;
		float xMax = box_collider.offset.x + box_collider.size.x * 0.5f;
		float yMax = box_collider.offset.y + box_collider.size.y * 0.5f;
		// Local-space rectangle of the collider, reused by ProcessCollision.
		collider_bounds = Rect.MinMaxRect(xMin, yMin, xMax, yMax);
		Camera cam = Camera.main;
		// Pixels to world units for an orthographic camera: orthographicSize 5, pixelHeight 1080
		// and AntialiasSize 5 give 10 × 5 / 1080 ≈ 0.046.
		float antialiasHeight = cam.orthographicSize * 2f * (AntialiasSize / cam.pixelHeight);
		float antialiasLocal = antialiasHeight * invScaleY;
		float columnWidth = (xMax - xMin) / (points - 1);
		float uvStep = 1f / (points - 1);
		float invHeight = 1f / (yMax - yMin);
		int vert = 0;
		Vector3 pos = Vector3.zero;
		pos.x = xMin;
		pos.y = yMin;
		Vector2 uv = default(Vector2);
		for (int l = 0; l < points; l++) {
			pos.y = yMin;
			uv.y = 0f;
			water_verts[vert] = pos;
			water_uvs[vert] = uv;
			vert++;
			// The surface sits at the collider top plus the column's height offset.
			pos.y = yMax + water_state[l].pos * invScaleY;
			uv.y = (pos.y - yMin) * invHeight;
			water_verts[vert] = pos;
			water_uvs[vert] = uv;
			vert++;
			// The fringe can rise above yMax, so its uv.y can exceed 1.
			pos.y += antialiasLocal;
			uv.y = (pos.y - yMin) * invHeight;
			water_verts[vert] = pos;
			water_uvs[vert] = uv;
			vert++;
			pos.x += columnWidth;
			uv.x += uvStep;
		}
		water_mesh.vertices = water_verts;
		water_mesh.uv = water_uvs;
		// Bounds are recomputed only when asked, as Start does once.
		if (recalculate_bounds) {
			water_mesh.RecalculateBounds();
		}
	}

	/// <summary>
	/// Entering and leaving both count as breaking the surface, which lets splashes happen at any
	/// depth.
	/// </summary>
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
	/// Pushes the columns under the object with a sideways and an upward profile, weighted by how
	/// far the object is from the surface, and emits splash particles for fast vertical motion.
	/// </summary>
	private void ProcessCollision(Collider2D other_collider, bool surface_broken) {
		Transform transform = base.transform;
		Vector3 position = other_collider.transform.position;
		Vector3 localPos = transform.InverseTransformPoint(position);
		Vector3 surfacePos = localPos;
		surfacePos.y = collider_bounds.yMax;
		surfacePos = transform.TransformPoint(surfacePos);
		// Signed distance of the object's centre from the surface line along the water's up axis.
		float distance = Vector3.Dot(position - surfacePos, transform.up);
		float radius = other_collider.bounds.extents.magnitude;
		int points = water_state.Length;
		int last = points - 1;
		float pointStep = 1f / last;
		// Object radius as a fraction of the water width, so it can be compared with centre and
		// column fractions.
		float halfWidth = radius / (transform.lossyScale.x * collider_bounds.width);
		float invHalfWidth = 1f / halfWidth;
		float centre = (localPos.x - collider_bounds.x) / collider_bounds.width;
		// Example: 257 columns, centre 0.5 and halfWidth 0.1 give columns 102 to 154.
		int from = Mathf.FloorToInt(Mathf.Clamp01(centre - halfWidth) * last);
		int to = Mathf.CeilToInt(Mathf.Clamp01(centre + halfWidth) * last);
		Vector3 velocity = Vector3.zero;
		// Only this tracker supplies velocity; without it the velocity is zero and the method
		// returns at the speed check below.
		KinematicVelocityTracker tracker = other_collider.GetComponent<KinematicVelocityTracker>();
		if (tracker != null) {
			velocity += tracker.velocity;
		}
		float upSpeed = Vector3.Dot(velocity, transform.up) * CollisionVelocityScale.y;
		float sideSpeed = Vector3.Dot(velocity, transform.right) * CollisionVelocityScale.x;
		if (Mathf.Max(Mathf.Abs(sideSpeed), Mathf.Abs(upSpeed)) <= Mathf.Epsilon) {
			return;
		}
		distance = Mathf.Abs(distance);
		// At distance - radius = InfluenceAttenuationLength the influence is e⁻¹ ≈ 0.37; it drops
		// below 0.01 about 4.6 lengths out.
		float influence = Mathf.Exp(-Mathf.Max(distance - radius, 0f) / InfluenceAttenuationLength);
		if (influence < 0.01f) {
			return;
		}
		float absUpSpeed = Mathf.Abs(upSpeed);
		float speed = velocity.magnitude;
		float reach = radius + absUpSpeed;
		bool canSplash = distance < reach || surface_broken;
		// 1 when the object is close (for example at distance 0), falling toward 0 as distance
		// exceeds the vertical speed.
		float lifeScale = 1f - Mathf.Clamp01((distance - Mathf.Abs(upSpeed)) / reach);
		for (int i = from; i <= to; i++) {
			// offset runs from -1 to 1 across the object's footprint.
			float offset = Mathf.Clamp((i * pointStep - centre) * invHalfWidth, -1f, 1f);
			// Sine is zero at the centre and edges and has opposite signs on either side, so
			// sideways motion pushes one flank up and the other down; the cosine peaks at the
			// centre.
			float sideKick = Mathf.Sin(offset * Mathf.PI);
			float upKick = Mathf.Cos(offset * Mathf.PI * 0.5f);
			float kick = (sideSpeed * sideKick + upSpeed * upKick) * influence;
			WaterPoint waterPoint = water_state[i];
			waterPoint.vel += kick;
			water_state[i] = waterPoint;
			if (canSplash && absUpSpeed > SplashMinVelocity && splash_emitter != null) {
				// Shrinks to zero at the right edge (offset 1) and doubles at the left (offset
				// -1).
				float time = (1f - offset) * lifeScale;
				// Surface vertex of column i, from the last UpdateWave; z moves 0.5 toward
				// negative z.
				Vector3 worldPosition = transform.TransformPoint(water_verts[i * 3 + 1]);
				worldPosition.z -= 0.5f;
				// Random direction in the XY plane scaled to the object's speed.
				Vector3 splashVelocity = Random.onUnitSphere;
				splashVelocity.z = 0f;
				splashVelocity = splashVelocity.normalized * speed;
				// A negative y becomes 0 and a positive y doubles, so splashes never head down
				// before the upward boost.
				splashVelocity.y += Mathf.Abs(splashVelocity.y);
				splashVelocity.y += absUpSpeed * SplashSpeedScale;
				float particleSize = Random.Range(SplashSizeMin, SplashSizeMax);
				float particleEnergy = Random.Range(SplashEnergyMin, SplashEnergyMax) * time;
				splash_emitter.Emit(worldPosition, splashVelocity, particleSize, particleEnergy, Color.white);
			}
		}
	}

	/// <summary>
	/// Components must be fetched and the mesh built here, before Start's UpdateWave uses
	/// water_state, the collider and water_mesh.
	/// </summary>
	private void Awake() {
		water_frames = LoadFrames(WaterTexPath);
		Renderer waterRenderer = GetComponent<Renderer>();
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		box_collider = GetComponent<BoxCollider2D>();
		// A missing collider is added and sized from the existing mesh's bounds before that mesh
		// is replaced.
		if (box_collider == null) {
			box_collider = base.gameObject.AddComponent<BoxCollider2D>();
			box_collider.offset = meshFilter.sharedMesh.bounds.center;
			box_collider.size = meshFilter.sharedMesh.bounds.size;
		}
		// Trigger mode is what makes the OnTrigger callbacks fire.
		box_collider.isTrigger = true;
		water_material = waterRenderer.material;
		meshFilter.sharedMesh = MakeWaveMesh();
		Transform emitter = base.transform.FindChild("SplashEmitter");
		if (emitter != null) {
			splash_emitter = emitter.GetComponent<ParticleEmitter>();
			splash_material = splash_emitter.GetComponent<Renderer>().material;
		}
		if (!string.IsNullOrEmpty(WaterLayerPrefix)) {
			string prefix = WaterLayerPrefix.ToLowerInvariant();
			// Child objects whose names start with the prefix, ignoring case, share the animated mesh.
			foreach (Transform item in base.transform) {
				if (item.name.ToLowerInvariant().StartsWith(prefix, System.StringComparison.Ordinal)) {
					MeshFilter layerFilter = item.GetComponent<MeshFilter>();
					if (layerFilter != null) {
						layerFilter.sharedMesh = water_mesh;
					}
				}
			}
		}
	}

	/// <summary>
	/// First vertex fill, with bounds, so the mesh is placed before rendering.
	/// </summary>
	private void Start() {
		UpdateWave(true);
		UpdateWaterFrames();
	}

	private void Update() {
		UpdateWave();
		UpdateWaterFrames();
	}

	/// <summary>
	/// State of one column.
	/// </summary>
	private struct WaterPoint {
		/// <summary>
		/// Height offset above the collider top, in world units.
		/// </summary>
		public float pos;

		/// <summary>
		/// Vertical velocity, clamped to ±VelocityLimit.
		/// </summary>
		public float vel;

		public float acc;
	}
}
