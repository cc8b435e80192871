using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests
{
	// An FSM idling until one of the events takes it to the state of that name.
	static PlayMakerFSM Listen(GameObject go, params string[] events)
	{
		PlayMakerFSM f = go.AddComponent<PlayMakerFSM>();
		f.Fsm.AddState("Idle");
		foreach (string e in events) { f.Fsm.AddState(e); f.Fsm.AddGlobalTransition(e, e); }
		return f;
	}

	static MeshFilter Mesh(GameObject go, Vector3 center, Vector3 size)
	{
		go.AddComponent<MeshRenderer>();
		MeshFilter mf = go.AddComponent<MeshFilter>();
		mf.sharedMesh = new Mesh { bounds = new Bounds(center, size) };
		return mf;
	}

	// A 1000x400 water box (pixel units, top at y 200) as a scene holds it: fields set before Awake.
	static AquariumWater Water(out ParticleEmitter splash)
	{
		GameObject go = Play.Go("Aquarium");
		go.SetActive(false);
		Mesh(go, Vector3.zero, new Vector3(1000f, 400f, 0f));
		splash = Play.Go("SplashEmitter", go).AddComponent<ParticleEmitter>();
		splash.gameObject.AddComponent<Renderer>();
		Play.Go("water", go).AddComponent<MeshFilter>();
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
		return w.GetComponent<MeshFilter>().sharedMesh.vertices.Where((v, i) => i % 3 == 1).Max(v => Mathf.Abs(v.y - 200f));
	}

	[Fact]
	public void AquariumWaterBodyEntryDisturbsSplashesSettlesAndAnimatesFrames()
	{
		Play.Reset();
		AquariumWater w = Water(out ParticleEmitter splash);
		BoxCollider2D box = w.GetComponent<BoxCollider2D>();
		Assert.True(box.isTrigger);
		Assert.Equal(new Vector2(1000f, 400f), box.size);
		Mesh mesh = w.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(33 * 3, mesh.vertexCount);
		Assert.Same(mesh, w.transform.Find("water").GetComponent<MeshFilter>().sharedMesh);
		Assert.Equal(0f, Surface(w));

		w.SendMessage("OnTriggerEnter2D", Body(260f, 200f));
		Assert.NotEmpty(splash.emitted);
		Host.Frame();
		float moved = Surface(w);
		Assert.True(moved > 1f, "moved " + moved);

		Material m = w.GetComponent<Renderer>().material;
		int changes = 0;
		for (int i = 0; i < 60; i++)
		{
			Texture before = m.GetTexture("_WaterTex");
			Host.Frame();
			if (m.GetTexture("_WaterTex") != before) changes++;
		}
		Assert.InRange(changes, 8, 10);
		Host.Frame(1200);
		Assert.True(Surface(w) < moved * 0.05f, "left " + Surface(w));
	}

	[Fact]
	public void AquariumWaterSplashesBelowTheSurfaceOnlyOnExit()
	{
		Play.Reset();
		AquariumWater w = Water(out ParticleEmitter splash);
		Collider2D body = Body(160f, 100f);
		w.SendMessage("OnTriggerStay2D", body);
		Assert.Empty(splash.emitted);
		w.SendMessage("OnTriggerExit2D", body);
		Assert.NotEmpty(splash.emitted);
	}
}
