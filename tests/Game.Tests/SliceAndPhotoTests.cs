/*
 * Runs the slicing, pizza-cutting and photo-robot PlayMaker actions inside test FSMs and checks
 * the meshes, UVs, colliders, materials and hierarchies they build. Quad gives each picture a
 * centred quad mesh with a material, Sliser fills a mesh slicer with fixed settings, and
 * TemplateHolder supplies the FsmTemplate that each cut piece's FSM is given. Pizza sets up the
 * cutter scene shared by the pizza tests. CutFace cuts a face into strips whose transparent copies
 * go to a store, which the replace test later draws on.
 */
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

/// <summary>F3 slicing and pizza, F4 photo-robot: each action run by a PlayMakerFSM state.</summary>
public class SliceAndPhotoTests
{
	// A w x h quad mesh centred on the object, drawn with a material holding the texture.
	static GameObject Quad(GameObject go, float w, float h, Texture tex = null)
	{
		// Corners run bottom-left, top-left, top-right, bottom-right; no triangles or UVs are set
		// here.
		Mesh m = new Mesh { vertices = new[] { new Vector3(-w / 2, -h / 2, 0), new Vector3(-w / 2, h / 2, 0), new Vector3(w / 2, h / 2, 0), new Vector3(w / 2, -h / 2, 0) } };
		m.RecalculateBounds();
		go.AddComponent<MeshFilter>().sharedMesh = m;
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprite")) { mainTexture = tex };
		return go;
	}

	static Caltavel_MeshSliser Sliser(GameObject tplGo, int version, params FsmVector2[] points)
	{
		// OffSiluet is on exactly when no points are given, which is how the preset versions run.
		return new Caltavel_MeshSliser { completedVersion = version, fromGameObject = Play.Owner(), GOWithFSMTemplate = tplGo, points = points, center = new Vector2(0.5f, 0.5f), NameStartForGO = "P", varName = "sil", siluetteShName = "Sil", NewPosKoef = 1f, NewPosKoefSiluet = 0f, Speed = 60f, OffSiluet = points.Length == 0, SetAlphaMapTexture = false, ForPicca = false };
	}

	static GameObject TemplateHolder(out FsmTemplate tpl)
	{
		tpl = ScriptableObject.CreateInstance<FsmTemplate>();
		// The sil variable lets each piece's FSM hold its silhouette object.
		tpl.fsm.Variables.Add(new FsmGameObject("sil"));
		GameObject go = Play.Go("Tpl");
		go.AddComponent<PlayMakerFSM>().SetFsmTemplate(tpl);
		return go;
	}

	[Fact]
	public void MeshSliserCutsTheMeshAtUserPointsAndSlidesThePiecesOut()
	{
		Play.Reset();
		Texture2D tex = new Texture2D(2, 2);
		GameObject pic = Quad(Play.Go("Pic"), 2, 2, tex);
		GameObject tplGo = TemplateHolder(out FsmTemplate tpl);
		// UV points at top-middle, left-middle, right-middle and bottom-middle make two cuts
		// crossing at the centre, so four quarters result.
		PlayMakerFSM fsm = Play.State(pic, Sliser(tplGo, 0, new Vector2(0.5f, 1), new Vector2(0, 0.5f), new Vector2(1, 0.5f), new Vector2(0.5f, 0)));
		Transform pieces = pic.transform.Find("PParent");
		Assert.Equal(new[] { "P1", "P2", "P3", "P4" }, pieces.Cast<Transform>().Select(t => t.name));
		GameObject p1 = pieces.Find("P1").gameObject;
		Mesh mesh = p1.GetComponent<MeshFilter>().mesh;
		// P1 is the top-left quarter: a 1-by-1 square centred on its own origin, textured from u 0
		// to 0.5 and v 0.5 to 1, drawn as two triangles.
		Assert.Equal(new[] { new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) }, mesh.vertices);
		Assert.Equal(new[] { new Vector2(0.5f, 0.5f), new Vector2(0, 0.5f), new Vector2(0, 1), new Vector2(0.5f, 1) }, mesh.uv);
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, mesh.triangles);
		Assert.Equal(mesh.vertices.Select(v => (Vector2)v), p1.GetComponent<PolygonCollider2D>().points);
		Material mat = p1.GetComponent<Renderer>().material;
		Assert.Equal(("BelderoUber/RGBA/TC/Blend: Alpha", (Texture)tex), (mat.shader.name, mat.mainTexture));
		PlayMakerFSM pieceFsm = p1.GetComponent<PlayMakerFSM>();
		GameObject sil = pieceFsm.FsmVariables.GetFsmGameObject("sil").Value;
		Assert.Same(tpl, pieceFsm.FsmTemplate);
		// Each piece gets the template's FSM with sil set to its own silhouette, kept under a
		// shared parent.
		Assert.Equal(("P1_siluette", "PSiluette_Parent", "Sil"), (sil.name, sil.transform.parent.name, sil.GetComponent<Renderer>().material.shader.name));
		// The whole picture is hidden once the pieces stand in for it, and the state finishes on
		// the same call.
		Assert.False(pic.GetComponent<Renderer>().enabled);
		Assert.Equal("FINISHED", fsm.At());
		Host.Frame(3);
		// Three frames later P1 rests at (-0.75, 0.75), past the quarter's centre (-0.5, 0.5),
		// with no RN_MoveToBySpeed left on it.
		Assert.Equal(new Vector3(-0.75f, 0.75f, 0), p1.transform.localPosition);
		Assert.Null(p1.GetComponent<RN_MoveToBySpeed>());
	}

	[Theory]
	[InlineData(1, 0f)]
	[InlineData(2, 0.5f)]
	[InlineData(3, 1 / 1.33f)]
	[InlineData(4, 1 / 3f)]
	public void MeshSliserPresetsCutFourPiecesFromTheirFirstBorderPoint(int version, float firstY)
	{
		Play.Reset();
		GameObject pic = Quad(Play.Go("Pic"), 2, 2);
		Play.State(pic, Sliser(TemplateHolder(out _), version));
		Transform pieces = pic.transform.Find("PParent");
		Assert.Equal(4, pieces.childCount);
		// Each preset puts its first cut's border point at a different height, seen in the first
		// piece's second UV.
		Assert.Equal(firstY, pieces.GetChild(0).GetComponent<MeshFilter>().mesh.uv[1].y, 4);
		// No points means OffSiluet, so the silhouette parent stays inactive.
		Assert.False(pic.transform.Find("PSiluette_Parent").gameObject.activeSelf);
	}

	[Fact]
	public void GetShaderPropGivesTheCutLineEndsOfTheIteration()
	{
		Play.Reset();
		GameObject pic = Quad(Play.Go("Pic"), 2, 2);
		// With Iteration 1 the action reads _PosScale2 and _Angle2, and the line it gives runs at
		// 60 degrees.
		pic.GetComponent<Renderer>().sharedMaterial.SetVector("_PosScale2", new Vector4(0.5f, 0, 0, 0));
		pic.GetComponent<Renderer>().sharedMaterial.SetFloat("_Angle2", 60f);
		var a = new Caltavel_MeshSliser_GetShaderProp { owner = Play.Owner(), point3 = new FsmVector2(), point4 = new FsmVector2(), p1 = new FsmVector3(), p2 = new FsmVector3(), alpha = new FsmFloat(), Iteration = 1 };
		Play.State(pic, a);
		Assert.Equal(60f, a.alpha.Value);
		// The line is clipped to the unit UV square: it meets the bottom edge at u 0.4613 and the
		// right edge at v 0.933, a rise of 0.933 over 0.5387, which is tan 60.
		Assert.Equal(new Vector2(0.4613f, 0), a.point3.Value, (u, v) => (u - v).magnitude < 1e-3f);
		Assert.Equal(new Vector2(1, 0.9330f), a.point4.Value, (u, v) => (u - v).magnitude < 1e-3f);
		// p1 and p2 are the same ends on the 2-by-2 quad, each coordinate doubled minus 1: 0.4613
		// gives -0.0774 and 0.933 gives 0.866.
		Assert.Equal(new Vector3(-0.0774f, -1, 0), a.p1.Value, (u, v) => (u - v).magnitude < 1e-3f);
		Assert.Equal(new Vector3(1, 0.8660f, 0), a.p2.Value, (u, v) => (u - v).magnitude < 1e-3f);
	}

	[Theory]
	[InlineData(-0.25f, -0.5f, 0.25f, 0.5f, "GOOD")]
	[InlineData(0.25f, 0.5f, -0.25f, -0.5f, "GOOD")]
	[InlineData(-0.5f, 0.2f, 0.5f, 0.2f, "BAD")]
	[InlineData(0.25f, -0.5f, -0.25f, 0.5f, "GOOD", -1f)]
	public void VerifyInOutPointsJudgesTheSwipeAgainstTheStoredLine(float x0, float y0, float x1, float y1, string result, float slope = 1f)
	{
		Play.Reset();
		GameObject pic = Quad(Play.Go("Pic"), 2, 2);
		Vector3 i = Camera.main.WorldToViewportPoint(new Vector3(x0, y0, 0)), o = Camera.main.WorldToViewportPoint(new Vector3(x1, y1, 0));
		// The stored line runs from u 0.5 - slope/4 at the bottom to 0.5 + slope/4 at the top; on
		// the 2-by-2 quad slope 1 spans (-0.5,-1) to (0.5,1). The GOOD swipes lie on that segment
		// in either direction, while the flat swipe at y 0.2 crosses it.
		var a = new Caltavel_MeshSliser_VerifyInOutPoints { owner = Play.Owner(), Iteration = 0, point1 = new Vector2(0.5f - slope / 4, 0), point2 = new Vector2(0.5f + slope / 4, 1), inX = i.x, inY = i.y, outX = o.x, outY = o.y, maxNormalizzedDistance = 0.1f, storeIn = new FsmVector2(), storeOut = new FsmVector2(), storeCenter = new FsmVector2(), MouseEnter = true, goodResult = Play.Ev("GOOD"), badResult = Play.Ev("BAD"), noResult = Play.Ev("NONE") };
		Assert.Equal(result, Play.State(pic, a, "GOOD", "BAD", "NONE").At());
	}

	[Fact]
	public void SetAlphaVarClampsTheAlphaOntoEveryObject()
	{
		Play.Reset();
		GameObject[] gos = { Quad(Play.Go("a"), 1, 1), Quad(Play.Go("b"), 1, 1) };
		var a = new Caltavel_SetAlphaVar { objs = gos.Select(g => (FsmGameObject)g).ToArray(), alpha = 1.7f, everyFrame = false };
		Play.State(gos[0], a);
		// 1.7 is clamped to 1, written back into the variable, then set as every material's alpha.
		Assert.Equal(1f, a.alpha.Value);
		Assert.All(gos, g => Assert.Equal(1f, g.GetComponent<Renderer>().material.color.a));
		a.alpha.Value = -0.5f;
		// SetAlpha can also be called directly; -0.5 clamps to 0.
		a.SetAlpha();
		Assert.All(gos, g => Assert.Equal(0f, g.GetComponent<Renderer>().material.color.a));
	}

	// The game's scale: a pizza 400 wide (radius 200), cut along y = 0 from (-200,0) to (200,0).
	static Pizza_FollowMouse Pizza(out GameObject pizza, out GameObject cutter, out Animation anim)
	{
		Play.Reset().orthographicSize = 300f;
		pizza = Quad(Play.Go("Pizza"), 400, 400);
		cutter = Play.Go("Cutter", null, -190f);
		// The cutter starts at x -190, 10 along the line from its start at -200, with a z of -1
		// that the follow keeps.
		cutter.transform.position = new Vector3(-190f, 0, -1f);
		anim = Play.Go("Anim").AddComponent<Animation>();
		// Disabled so the tests can see the action switch the animation on.
		anim.enabled = false;
		return new Pizza_FollowMouse { movementGO = Play.Of(cutter), animation = anim.gameObject, Iteration = 0, distancePoint = 0, angle = 0f, needDistance = 50f, speedAnim = new FsmFloat(), scaleMultiplier = 2f, ScaleTime = 0.1f, divideKoef = 10f, point1 = new Vector3(-200, 0, 0), point2 = new Vector3(200, 0, 0), StartPos = new Vector3(-200, 0, 0), TriggetEnter = true, resetZ = false, OnMouseDown = false, WrongEnterPoint = Play.Ev("WRONG"), Cut = Play.Ev("CUT"), onMouseUp = Play.Ev("UP") };
	}

	[Fact]
	public void PizzaCutterFollowsThePointerAlongTheLineGrowsAndCuts()
	{
		Pizza_FollowMouse a = Pizza(out GameObject pizza, out GameObject cutter, out Animation anim);
		Play.Pointer(-190f, 20f, true);
		PlayMakerFSM fsm = Play.State(pizza, a, "WRONG", "CUT", "UP");
		Host.Frame(5);
		// A 90-unit move along the line, beyond needDistance 50.
		Play.Pointer(-100f, 30f, true);
		Host.Frame();
		// The pointer's y of 30 is dropped and the cutter is held on the line y = 0 at z -1, while
		// its scale grows to scaleMultiplier 2 and distancePoint counts 1.
		Assert.Equal(new Vector3(-100f, 0, -1f), cutter.transform.position, (u, v) => (u - v).magnitude < 0.01f);
		Assert.Equal(2f, cutter.transform.localScale.x, 4);
		Assert.True(anim.enabled);
		Assert.Equal((1, "Run"), (a.distancePoint.Value, fsm.At()));
		Play.Pointer(50f, -20f, true);
		Host.Frame();
		// The move on to x 50 cuts, sets distancePoint back to 0 and returns the scale to 1.
		Assert.Equal(("CUT", 0, 1f), (fsm.At(), a.distancePoint.Value, cutter.transform.localScale.x));
	}

	[Theory]
	[InlineData(-190f, 20f, "UP")]
	[InlineData(0f, 150f, "WRONG")]
	public void PizzaEndsOnReleaseAndRejectsAStartFarFromBothEdges(float x, float y, string state)
	{
		// A start at (-190, 20) is near the line's start, so release ends with UP; (0, 150) is 250
		// from both ends and is rejected with WRONG. The cutter never grows in either case.
		Pizza_FollowMouse a = Pizza(out GameObject pizza, out GameObject cutter, out _);
		Play.Pointer(x, y, true);
		PlayMakerFSM fsm = Play.State(pizza, a, "WRONG", "CUT", "UP");
		Play.Pointer(x, y, false);
		Host.Frame();
		Assert.Equal((state, 1f), (fsm.At(), cutter.transform.localScale.x));
	}

	[Theory]
	[InlineData(true, 3f, "GOOD")]
	[InlineData(false, 5f, "BAD")]
	public void PiccaDistTuPunktirWatchesThePointersDistanceToTheLine(bool good, float mouseY, string result)
	{
		Play.Reset();
		var a = new PiccaDistTuPunktir { mouseX = 5f, mouseY = mouseY, needDistance = 4f, point1 = new Vector3(0, 0, 0), point2 = new Vector3(10, 0, 0), Good = good, GoodDistance = Play.Ev("GOOD"), BadDistance = Play.Ev("BAD") };
		// The pointer at (5, y) lies y from the segment on the x-axis: 3 is within needDistance 4
		// and gives GOOD with Good set, and 5 is beyond it and gives BAD with Good clear.
		Assert.Equal(result, Play.State(Play.Go("o"), a, "GOOD", "BAD").At());
	}

	[Fact]
	public void AccelerometerGivesYAndMovesTheOwner()
	{
		Play.Reset();
		Input.acceleration = new Vector3(0.2f, 0.5f, 0);
		GameObject go = Play.Go("o");
		var a = new Picca_accelerometer { Y = new FsmFloat(), Stop = false };
		Play.State(go, a);
		Host.Frame();
		// Y takes the y acceleration, and after one frame the owner stands at 30.
		Assert.Equal((0.5f, 30f), (a.Y.Value, go.transform.position.y));
		// With Stop set, a further frame leaves the position at 30.
		a.Stop.Value = true;
		Host.Frame();
		Assert.Equal(30f, go.transform.position.y);
	}

	[Fact]
	public void InstantShadowPlacesANamedCloneAndWrapsTheRowOnce()
	{
		Play.Reset();
		GameObject tpl = Play.Go("Shadow");
		tpl.SetActive(false);
		GameObject row = Play.Go("Row", null, 10f);
		var a = new InstantShadow { gameObject = Play.Owner(), GOForInstantiate = tpl, NeededNum = 5, Counter = 2, StartPosition = new Vector3(1, 2, 0), scale = new Vector3(0.5f, 0.5f, 1), Distance = 2f };
		Play.State(row, a);
		// With Counter 2 the clone is named 3thShadow, placed at StartPosition with the given
		// scale, and made active although the template is inactive.
		Transform s = row.transform.Find("3thShadow");
		Assert.Equal((new Vector3(1, 2, 0), new Vector3(0.5f, 0.5f, 1), true), (s.position, s.localScale, s.gameObject.activeSelf));
		// StartPosition then moves to (-3, 0, 0) and isSdvig is set, which wraps the row.
		Assert.Equal((new Vector3(-3, 0, 0), true), (a.StartPosition.Value, a.isSdvig.Value));
	}

	[Fact]
	public void TestMousePosKeepsThePointOutsideGusaksCircle()
	{
		Play.Reset();
		Play.Go("GUSAK").AddComponent<SphereCollider>().center = new Vector3(1, 0, 0);
		GameObject.Find("GUSAK").GetComponent<SphereCollider>().radius = 2f;
		var a = new TestMousePos { MouseX = 2f, MouseY = 0f, ResPos = new FsmVector3() };
		Play.State(Play.Go("o"), a);
		// (2, 0) lies 1 from the sphere's centre (1, 0), inside radius 2, so it is pushed out
		// along x to 1 + 2 = 3, and z is set to 50.
		Assert.Equal(new Vector3(3, 0, 50), a.ResPos.Value);
		a.MouseX.Value = 5f;
		a.MouseY.Value = 1f;
		Host.Frame();
		// (5, 1) is already outside the circle and is kept as given.
		Assert.Equal(new Vector3(5, 1, 50), a.ResPos.Value);
	}

	[Fact]
	public void PhotorobotBoxControlCentresTheColliderOnTheParentsOrigin()
	{
		Play.Reset();
		GameObject go = Play.Go("box", Play.Go("p"), 3f);
		go.AddComponent<BoxCollider>().center = new Vector3(0, 1, 0);
		Play.State(go, new RN_PHOTOROBOT_BoxControl { startX = 0f, finishX = 1f });
		// The box sits at x 3 under a parent at the origin, so centre x -3 puts the collider on
		// the parent's origin; y and z keep 1 and 0.
		Assert.Equal(new Vector3(-3, 1, 0), go.GetComponent<BoxCollider>().center);
	}

	// A face 100x200 (its texture opaque from pixel a to b on every row) under a parent whose 6th child will be
	// place "2", cut into its strips with transparent copies in the store.
	static GameObject CutFace(string name, int a, int b, GameObject store)
	{
		GameObject parent = Play.Go(name + "Parent", Play.Go(name + "Root"));
		for (int i = 0; i < 3; i++) Play.Go("f" + i, parent);
		RenderTexture rt = new RenderTexture(100, 200, 0);
		// Pixels run row by row, so i % 100 is the column, and columns a up to b are opaque.
		for (int i = 0; i < rt.pixels.Length; i++) rt.pixels[i] = new Color(1, 1, 1, i % 100 >= a && i % 100 < b ? 1 : 0);
		GameObject face = Quad(Play.Go(name, parent), 100, 200, rt);
		Play.State(Play.Go("Cutter"), new RZ_PHOTOROBOT_Cut { gameObject = Play.Of(face), pieceTemplate = ScriptableObject.CreateInstance<FsmTemplate>(), placeTemplate = ScriptableObject.CreateInstance<FsmTemplate>(), trashParent = store, divideIndex = 50f, createTrash = true, addCollider = true });
		return parent;
	}

	[Fact]
	public void PhotorobotCutMakesThreeStripsThatTileTheFace()
	{
		Play.Reset();
		GameObject store = Play.Go("Store");
		Transform parent = CutFace("A", 0, 100, store).transform;
		for (int i = 1; i <= 3; i++)
		{
			Transform place = parent.Find(i.ToString()), piece = place.Find("1_PLACE/A_" + i);
			Mesh m = piece.GetComponent<MeshFilter>().mesh;
			Assert.Equal(new[] { "1_PLACE", "2_PLACE", "3_PLACE" }, place.Cast<Transform>().Select(t => t.name));
			// The 200-high face splits into strips 50, 100 and 50 high, centred at 75, 0 and -75
			// and covering v 0.75 to 1, 0.25 to 0.75 and 0 to 0.25.
			Assert.Equal(new[] { 75f, 0f, -75f }[i - 1], piece.position.y, 4);
			Assert.Equal((new[] { 0.75f, 0.25f, 0f }[i - 1], new[] { 1f, 0.75f, 0.25f }[i - 1]), (m.uv[0].y, m.uv[1].y));
			Assert.Equal(new[] { 50f, 100f, 50f }[i - 1], m.bounds.size.y, 4);
			// Pieces start with their colliders off.
			Assert.False(piece.GetComponent<BoxCollider>().enabled);
			Assert.NotNull(place.GetComponent<PlayMakerFSM>().FsmTemplate);
			// The store's copy of each strip is fully transparent while the placed piece is
			// opaque.
			Assert.Equal((0f, 1f), (store.transform.Find(i + "/A_" + i).GetComponent<Renderer>().material.color.a, piece.GetComponent<Renderer>().material.color.a));
		}
	}

	[Theory]
	[InlineData("1", 150f, 25f)]
	[InlineData("2", 0f, 0f)]
	[InlineData("3", -150f, -25f)]
	public void PhotorobotReplacePiecesFillsTheStripWithOtherFacesPieces(string strip, float boxY, float slotY)
	{
		Play.Reset();
		GameObject store = Play.Go("Store");
		Transform place = CutFace("A", 30, 72, store).transform.Find(strip);
		CutFace("B", 45, 66, store);
		CutFace("C", 36, 78, store);
		// The global points the action at the store, and ChangeCount starts at -1 so the value it
		// ends with was written by the action.
		FsmVariables.GlobalVariables.GetFsmGameObject("RN/PHO/Temp").Value = store;
		FsmInt change = FsmVariables.GlobalVariables.GetFsmInt("RN/PHO/ChangeCount");
		change.Value = -1;
		Play.State(place.gameObject, new RN_PHOTOROBOT_ReplacePieces { Xdistance = 10f });
		Transform[] got = { place.GetChild(1).GetChild(0), place.GetChild(2).GetChild(0) };
		Assert.Equal(new[] { "B_" + strip, "C_" + strip }, got.Select(t => t.name).OrderBy(n => n));
		BoxCollider box = place.GetComponent<BoxCollider>();
		// The outer strips enable the place collider at y 150 or -150, while the middle strip
		// leaves it off.
		Assert.Equal((boxY, strip != "2"), (box.center.y, box.enabled));
		// Only strip 3 turns on the collider of A's own piece.
		Assert.Equal(strip == "3", place.Find("1_PLACE/A_3")?.GetComponent<BoxCollider>().enabled ?? false);
		Assert.Contains(change.Value, strip == "2" ? new[] { 0 } : new[] { 1, 2, 4, 5, 7, 8 });
		for (int i = 1; i <= 2; i++)
		{
			Transform slot = place.GetChild(i), piece = slot.GetChild(0);
			// Slots 1 and 2 sit at x -10 and 10, and at 25, 0 or -25 in y.
			Assert.Equal(new Vector3(-30 + 20 * i, slotY, 0), slot.localPosition);
			if (strip == "2") continue;
			// width 42 of the face's opaque run against 21 (B) or 42 (C); the run's left edge lands on the face's (x -20)
			bool b = piece.name[0] == 'B';
			Assert.Equal(b ? 2f : 1f, piece.localScale.x, 4);
			// -5 and -14 are where B's and C's runs start (columns 45 and 36), measured from the
			// face centre at 50; once scaled they must land on A's -20 (30 - 50).
			Assert.Equal(-20f, piece.localPosition.x + (b ? -5 : -14) * piece.localScale.x, 3);
		}
	}
}
