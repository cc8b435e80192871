/*
 * Drives the water, particle-hit, movement, fade and render-to-texture behaviours through a
 * simulated frame loop and checks what they leave in the scene. The helpers build fixtures. Water
 * assembles an inactive aquarium with its children and fields before activating it. Body moves a
 * tracked circle collider between two heights over two frames, so the water gets a motion to react
 * to. Each test then sends the behaviour's messages with SendMessage, advances Host.Frame, and
 * asserts positions, alphas, FSM states or particles. Frame counts assume the default step of 1/60
 * s, which the fade test restores after changing it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests
{
	// An FSM idling until one of the events takes it to the state of that name.
	static MeshFilter Mesh(GameObject go, Vector3 center, Vector3 size)
	{
		// The renderer and the mesh bounds are all that matter here; the bounds set the water box
		// size, the bird's visible extent and the area that gets captured to a texture.
		go.AddComponent<MeshRenderer>();
		MeshFilter mf = go.AddComponent<MeshFilter>();
		mf.sharedMesh = new Mesh { bounds = new Bounds(center, size) };
		return mf;
	}

	// A 1000x400 water box (pixel units, top at y 200) as a scene holds it: fields set before Awake.
	static AquariumWater Water(out ParticleEmitter splash, bool emitter = true)
	{
		GameObject go = Play.Go("Aquarium");
		// Kept inactive while children and fields are added, so the component only starts once
		// WaterTexPath, WaveResolution and WaterTexFPS are already set.
		go.SetActive(false);
		Mesh(go, Vector3.zero, new Vector3(1000f, 400f, 0f));
		splash = emitter ? Play.Go("SplashEmitter", go).AddComponent<ParticleEmitter>() : null;
		if (emitter) splash.gameObject.AddComponent<Renderer>();
		// Both children get an empty MeshFilter; the first test asserts that they end up sharing
		// the water's own generated mesh.
		Play.Go("water", go).AddComponent<MeshFilter>();
		Play.Go("Water_back", go).AddComponent<MeshFilter>();
		AquariumWater w = go.AddComponent<AquariumWater>();
		w.WaterTexPath = "Water";
		w.WaveResolution = 32;
		w.WaterTexFPS = 10f;
		go.SetActive(true);
		Host.Frame();
		return w;
	}

	// A body with a tracker, moved from y0 to y1 over one frame.
	static Collider2D Body(float y0, float y1)
	{
		GameObject go = Play.Go("Body", null, 0f, y0);
		// Two frames, one at y0 and one after the move to y1, give the tracker a displacement of
		// y1 - y0 in a single frame; Body(260, 200) moves down 60 units.
		go.AddComponent<KinematicVelocityTracker>();
		Collider2D c = go.AddComponent<CircleCollider2D>();
		((CircleCollider2D)c).radius = 20f;
		Host.Frame();
		go.transform.position = new Vector3(0f, y1, 0f);
		Host.Frame();
		return c;
	}

	static float Surface(AquariumWater w)
	{
		// Vertices come three to a column and index 1 of each group is taken as the surface point;
		// the result is the largest distance of those points from the rest height 200, so 0 means
		// flat.
		return w.GetComponent<MeshFilter>().sharedMesh.vertices.Where((v, i) => i % 3 == 1).Max(v => Mathf.Abs(v.y - 200f));
	}

	[Fact]
	public void AquariumWaterBodyEntryDisturbsSplashesSettlesAndAnimatesFrames()
	{
		Play.Reset();
		AquariumWater w = Water(out ParticleEmitter splash);
		BoxCollider2D box = w.GetComponent<BoxCollider2D>();
		// The trigger box matches the 1000x400 mesh bounds built in Water.
		Assert.True(box.isTrigger);
		Assert.Equal(new Vector2(1000f, 400f), box.size);
		Mesh mesh = w.GetComponent<MeshFilter>().sharedMesh;
		// WaveResolution 32 gives 33 columns of three vertices, 99 in all.
		Assert.Equal(33 * 3, mesh.vertexCount);
		Assert.Same(mesh, w.transform.Find("water").GetComponent<MeshFilter>().sharedMesh);
		Assert.Same(mesh, w.transform.Find("Water_back").GetComponent<MeshFilter>().sharedMesh);
		Assert.Equal(0f, Surface(w));

		// The radius-20 circle ends with its centre on the surface at 200 after dropping 60 in one
		// frame, so the entry splashes at once and the surface is displaced one frame later.
		w.SendMessage("OnTriggerEnter2D", Body(260f, 200f));
		Assert.NotEmpty(splash.emitted);
		Host.Frame();
		float moved = Surface(w);
		Assert.True(moved > 1f, "moved " + moved);

		Material m = w.GetComponent<Renderer>().material;
		int changes = 0;
		// At 10 texture frames a second and 1/60 s a step, 60 steps are one second, about 10
		// swaps; the range 8 to 10 allows for where the cycle happens to start.
		for (int i = 0; i < 60; i++)
		{
			Texture before = m.GetTexture("_WaterTex");
			Host.Frame();
			if (m.GetTexture("_WaterTex") != before) changes++;
		}
		Assert.InRange(changes, 8, 10);
		// 1200 more steps are 20 s, after which the waves must be under 5% of the first
		// displacement.
		Host.Frame(1200);
		Assert.True(Surface(w) < moved * 0.05f, "left " + Surface(w));
	}

	[Fact]
	public void AquariumWaterSplashesBelowTheSurfaceOnlyOnExit()
	{
		Play.Reset();
		AquariumWater w = Water(out ParticleEmitter splash);
		// Centre 160 with radius 20 keeps the whole circle below the surface at 200, so staying
		// gives no splash and leaving does.
		Collider2D body = Body(160f, 100f);
		w.SendMessage("OnTriggerStay2D", body);
		Assert.Empty(splash.emitted);
		w.SendMessage("OnTriggerExit2D", body);
		Assert.NotEmpty(splash.emitted);
	}

	[Fact]
	public void AquariumWaterWithoutSplashEmitterStillTakesTheHit()
	{
		Play.Reset();
		AquariumWater w = Water(out _, false);
		w.SendMessage("OnTriggerEnter2D", Body(260f, 200f));
		// With no emitter the hit must still run through without logging an exception.
		Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception"));
	}

	// The dirt is the hit object's great-grandchild; its first child holds the washing FSM.
	[Fact]
	public void AddKaplyaHitsSwitchWaterSoundAndFadeDirtOneStepPerFrame()
	{
		Play.Reset();
		// The water FSM moves to a state named after each sound event it receives, so At() tells
		// which sound was last asked for.
		PlayMakerFSM water = Play.Listen(Play.Go("Water"), "AN/WSH/playWaterMoet", "AN/WSH/playOnlyWater");
		AddKaplya stream = Play.Go("Stream").AddComponent<AddKaplya>();
		stream.water = water.gameObject;
		GameObject plate = Play.Go("Plate");
		Play.Listen(Play.Go("Wash", plate), "AN/WSH/POMIVKAFINISH");
		Material dirt = Mesh(Play.Go("Dirt", Play.Go("a", plate.transform.GetChild(0).gameObject)), Vector3.zero, Vector3.one).GetComponent<Renderer>().material;
		// Two hits in one frame still fade by only one step: the alpha goes from 1 to 0.99, not
		// 0.98.
		stream.SendMessage("OnParticleCollision", plate);
		stream.SendMessage("OnParticleCollision", plate);
		Host.Frame();
		Assert.Equal(0.99f, dirt.color.a, 4);
		// A frame with no hit switches the sound to water only and does not fade the dirt.
		Host.Frame();
		Assert.Equal("AN/WSH/playOnlyWater", water.At());
		// A hit on anything but the plate leaves the sound alone; only a plate hit turns the dish
		// sound back on, and the next frame fades to 0.98.
		stream.SendMessage("OnParticleCollision", Play.Go("Plane"));
		Assert.Equal("AN/WSH/playOnlyWater", water.At());
		stream.SendMessage("OnParticleCollision", plate);
		Assert.Equal("AN/WSH/playWaterMoet", water.At());
		Host.Frame();
		Assert.Equal(0.98f, dirt.color.a, 4);
	}

	[Fact]
	public void AddKaplyaAtAlphaPointTwoFinishesBroadcastsCleanAndRemovesDirt()
	{
		Play.Reset();
		AddKaplya stream = Play.Go("Stream").AddComponent<AddKaplya>();
		GameObject plate = Play.Go("Plate");
		PlayMakerFSM wash = Play.Listen(Play.Go("Wash", plate), "AN/WSH/POMIVKAFINISH");
		PlayMakerFSM scene = Play.Listen(Play.Go("Scene"), "AN/WSH/CLEAN");
		GameObject dirt = Mesh(Play.Go("Dirt", Play.Go("a", wash.gameObject)), Vector3.zero, Vector3.one).gameObject;
		// At 0.01 a frame, 80 hit frames take the alpha from 1 to 0.2 and the 81st removes the
		// dirt; the cap of 100 stops the loop if it never goes.
		int frames = 0;
		while (dirt != null && frames < 100)
		{
			stream.SendMessage("OnParticleCollision", plate);
			Host.Frame();
			frames++;
			// Wash must stay Idle while dirt remains and reach its finish state on the very frame
			// the dirt is removed.
			Assert.Equal(dirt != null ? "Idle" : "AN/WSH/POMIVKAFINISH", wash.At());
		}
		Assert.Equal(81, frames);
		// The finish is also broadcast, so an unrelated Scene FSM hears CLEAN.
		Assert.Equal("AN/WSH/CLEAN", scene.At());
	}

	[Fact]
	public void DirkaWritesBackEveryParticleOnAHit()
	{
		Play.Reset();
		ParticleSystem ps = Play.Go("PS").AddComponent<ParticleSystem>();
		// Two particles are emitted before the hole's first frame and three after; after the hit
		// and a frame all five must still exist.
		ps.Emit(2);
		Dirka d = Play.Go("Hole").AddComponent<Dirka>();
		d.PS = ps.gameObject;
		Host.Frame();
		ps.Emit(3);
		d.SendMessage("OnParticleCollision", ps.gameObject);
		Host.Frame();
		Assert.Equal(5, ps.particleCount);
	}

	[Fact]
	public void BrizgiShowsItsSplashOnlyOnHitsByABox()
	{
		Play.Reset();
		Brizgi b = Play.Go("Brizgi").AddComponent<Brizgi>();
		GameObject splash = Play.Go("Splash", b.gameObject);
		splash.SetActive(false);
		GameObject ball = Play.Go("Ball");
		ball.AddComponent<SphereCollider>();
		// A sphere collider is ignored; only a box collider turns the Splash child on.
		b.SendMessage("OnParticleCollision", ball);
		Assert.False(splash.activeSelf);
		GameObject box = Play.Go("Box");
		box.AddComponent<BoxCollider>();
		b.SendMessage("OnParticleCollision", box);
		Assert.True(splash.activeSelf);
	}

	[Fact]
	public void MoveToBySpeedPassesItsPointsArrivesBroadcastsAndLeaves()
	{
		Play.Reset();
		PlayMakerFSM listener = Play.Listen(Play.Go("Listener"), "Arrived");
		GameObject go = Play.Go("Mover");
		RM_MoveToBySpeed m = go.AddComponent<RM_MoveToBySpeed>();
		m.useIntermediatePositions = true;
		m.intermediatePositions = new[] { new Vector3(3f, 0f, 0f), new Vector3(3f, 4f, 0f) };
		m.destinationPosition = new Vector3(0f, 4f, 2f);
		// Speed 60 at 1/60 s is one unit a step: 3 steps to (3,0,0), 4 to (3,4,0), and about 3.6
		// (distance √13) to the destination, 11 in all, hence the range 10 to 12.
		m.speed = 60f;
		// On arrival z is replaced by zForReset, so the end point is (0,4,-5), not (0,4,2).
		m.resetZAtTheEnd = true;
		m.zForReset = -5f;
		m.finishEvent = "Arrived";
		var path = new System.Collections.Generic.List<Vector3>();
		// The loop ends as soon as the mover has removed its own component.
		for (int i = 0; i < 20 && go.GetComponent<RM_MoveToBySpeed>() != null; i++)
		{
			Host.Frame();
			path.Add(go.transform.position);
		}
		Assert.Null(go.GetComponent<RM_MoveToBySpeed>());
		Assert.Contains(new Vector3(3f, 0f, 0f), path);
		Assert.Contains(new Vector3(3f, 4f, 0f), path);
		Assert.InRange(path.Count, 10, 12);
		Assert.Equal(new Vector3(0f, 4f, -5f), go.transform.position);
		Assert.Equal("Arrived", listener.At());
	}

	[Fact]
	public void MoveToBySpeedWithoutPointsGoesStraightAndStaysSilentWithoutEvent()
	{
		Play.Reset();
		PlayMakerFSM listener = Play.Listen(Play.Go("Listener"), "Arrived");
		GameObject go = Play.Go("Mover");
		RM_MoveToBySpeed m = go.AddComponent<RM_MoveToBySpeed>();
		m.destinationPosition = new Vector3(3f, 4f, 0f);
		m.speed = 60f;
		Host.Frame();
		// The straight path (3,4) has length 5, so the first one-unit step lands at (0.6, 0.8) and
		// five steps reach the end.
		Assert.True(go.transform.position == new Vector3(0.6f, 0.8f, 0f));
		Host.Frame(5);
		Assert.Equal(new Vector3(3f, 4f, 0f), go.transform.position);
		Assert.Null(go.GetComponent<RM_MoveToBySpeed>());
		// No finishEvent was set, so the listener hears nothing.
		Assert.Equal("Idle", listener.At());
	}

	[Fact]
	public void LocalMoveToBySpeedMovesInItsParentsSpace()
	{
		Play.Reset();
		PlayMakerFSM listener = Play.Listen(Play.Go("Listener"), "Arrived");
		GameObject go = Play.Go("Mover", Play.Go("Parent", null, 100f, 0f));
		RN_MoveToBySpeed m = go.AddComponent<RN_MoveToBySpeed>();
		m.destinationPosition = new Vector3(0f, 3f, 0f);
		m.speed = 60f;
		m.finishEvent = "Arrived";
		Host.Frame();
		// Motion is in the parent's space: the parent at x 100 keeps world x at 100 while local y
		// climbs one unit a step to 3.
		Assert.True(go.transform.position == new Vector3(100f, 1f, 0f));
		Host.Frame(3);
		Assert.Equal(new Vector3(0f, 3f, 0f), go.transform.localPosition);
		Assert.Null(go.GetComponent<RN_MoveToBySpeed>());
		Assert.Equal("Arrived", listener.At());
	}

	[Fact]
	public void StrangeMovementFliesInSpinningAndDiesAfterLeavingTheScreen()
	{
		// Reset returns the main camera; a half-height of 540 fixes the visible area the bird has
		// to cross and leave.
		Play.Reset().orthographicSize = 540f;
		GameObject go = Play.Go("Bird");
		Mesh(go, Vector3.zero, new Vector3(100f, 100f, 0f));
		RM_StrangeMovement s = go.AddComponent<RM_StrangeMovement>();
		s.direction = new Vector3(1f, 0.3f, 0f);
		// 1200 a second is 20 units a step.
		s.speed = 1200f;
		s.yDirectionDelta = 0.002f;
		Host.Frame();
		// After one frame the bird has been placed out of sight beyond x 1300 and has already
		// turned.
		Assert.InRange(Mathf.Abs(go.transform.position.x), 1300f, 1350f);
		Assert.NotEqual(0f, go.transform.eulerAngles.z);
		Renderer r = go.GetComponent<Renderer>();
		Assert.False(r.isVisible);
		int seen = 0, frames = 0;
		// The bird must come into view, be seen for 50 to 200 frames, then leave and destroy
		// itself within 1000 frames; the 180 to 400 unseen frames cover the time before and after
		// the crossing.
		for (; go != null && frames < 1000; frames++)
		{
			if (r.isVisible) seen++;
			Host.Frame();
		}
		Assert.True(go == null);
		Assert.InRange(seen, 50, 200);
		Assert.InRange(frames - seen, 180, 400);
	}

	static float Alpha(GameObject go) { return go.GetComponent<Renderer>().material.color.a; }

	[Fact]
	public void TransparentEffectFadesItsTargetsOnTheirEventAndMovesThemInZ()
	{
		Play.Reset();
		GameObject go = Play.Go("Fade");
		go.transform.position = new Vector3(0f, 0f, 5f);
		Mesh(go, Vector3.zero, Vector3.one);
		GameObject child = Mesh(Play.Go("Child", go), Vector3.zero, Vector3.one).gameObject;
		GameObject inverted = Mesh(Play.Go("Inverted"), Vector3.zero, Vector3.one).gameObject;
		MgTransparentEffect e = go.AddComponent<MgTransparentEffect>();
		e.autoZ = true;
		e.targetInvertedEffect = inverted;
		// Events whose stringParameter is not this object's name are ignored, so the child keeps
		// alpha 1.
		Messenger.Broadcast("AE_TransparentEffect", new AnimationEvent { stringParameter = "Other", intParameter = 30 });
		Host.Frame();
		Assert.Equal(1f, Alpha(child));
		Messenger.Broadcast("AE_TransparentEffect", new AnimationEvent { stringParameter = "Fade", intParameter = 30 });
		// With autoZ the object jumps from z 5 to -9.5 as soon as its event arrives and returns to
		// 5 once the fade ends.
		Assert.Equal(-9.5f, go.transform.position.z);
		// intParameter 30 counts steps at 60 a second; 16 steps leave the alpha near half, and the
		// inverted target mirrors it as 1 minus that value.
		Host.Frame(16);
		Assert.Equal(0.5f, Alpha(child), 3);
		Assert.Equal(1f - Alpha(child), Alpha(inverted), 4);
		Host.Frame(20);
		Assert.Equal(new[] { 0f, 0f, 1f }, new[] { Alpha(go), Alpha(child), Alpha(inverted) });
		Assert.Equal(5f, go.transform.position.z);
		// OnTransparent with 1 sets the end values at once: object and child fully visible, the
		// inverted target hidden.
		go.SendMessage("OnTransparent", new AnimationEvent { stringParameter = "Fade", floatParameter = 1f });
		Assert.Equal(new[] { 1f, 1f, 0f }, new[] { Alpha(go), Alpha(child), Alpha(inverted) });
		// The same fade at 30 frames a second takes the same time: 15 steps.
		Host.deltaTime = 1f / 30f;
		try
		{
			Messenger.Broadcast("AE_TransparentEffect", new AnimationEvent { stringParameter = "Fade", intParameter = 30 });
			Host.Frame(17);
			Assert.Equal(0f, Alpha(go));
		}
		finally { Host.deltaTime = 1f / 60f; }
	}

	[Fact]
	public void RenderTextureCapturesItsBoundsOntoAQuadOfThatSizeAndCleansUp()
	{
		Play.Reset();
		GameObject pic = Play.Go("Pic", Play.Go("Dish"), 50f, 20f);
		// The picture has bounds centred at (10,5), sized 300x200, and sits at world (50,20).
		Mesh(pic, new Vector3(10f, 5f, 0f), new Vector3(300f, 200f, 0f));
		GameObject quad = Mesh(Play.Go("Quad"), Vector3.zero, Vector3.zero).gameObject;
		quad.SetActive(false);
		RM_RenderTexture r = pic.AddComponent<RM_RenderTexture>();
		r.TexParent = Play.Go("Pictures");
		r.goWithTex = quad;
		Host.Frame();
		Camera cam = Camera.main.transform.GetChild(0).GetComponent<Camera>();
		Assert.False(cam.gameObject.activeSelf);
		// The capture camera sits at the bounds centre in world space, (50+10, 20+5), 1000 units
		// in front.
		Assert.Equal(new Vector3(60f, 25f, -1000f), cam.transform.position);
		// Half-height 100 and aspect 1.5 frame exactly 300x200; mask 1024 is bit 10, the layer the
		// camera object is put on; it renders once and is then switched off.
		Assert.Equal((100f, 1.5f, 1024, 10, 1), (cam.orthographicSize, cam.aspect, cam.cullingMask, cam.gameObject.layer, cam.renderCount));
		RenderTexture tex = cam.targetTexture;
		Assert.Equal((300, 200, true), (tex.width, tex.height, tex.IsCreated()));
		Assert.Same(tex, quad.GetComponent<Renderer>().material.mainTexture);
		Assert.True(quad.activeSelf);
		// The quad's name is the picture's parent name followed by _PICCA.
		Assert.Equal("Dish_PICCA", quad.name);
		Assert.Same(r.TexParent.transform, quad.transform.parent);
		Assert.Equal(new Vector3(50f, 20f, -50f), quad.transform.position);
		// The quad sits at the picture's xy with z -50, and its corners are the bounds around
		// (10,5): x from 10-150 to 10+150, y from 5-100 to 5+100.
		Assert.Equal(new[] { new Vector3(-140f, -95f, 0f), new Vector3(-140f, 105f, 0f), new Vector3(160f, 105f, 0f), new Vector3(160f, -95f, 0f) }, quad.GetComponent<MeshFilter>().sharedMesh.vertices);
		// The component removes itself after its single capture.
		Assert.Null(pic.GetComponent<RM_RenderTexture>());
	}
}
