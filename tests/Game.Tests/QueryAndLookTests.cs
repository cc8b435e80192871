/*
 * Tests for FSM actions that either query scene objects (children, animation, camera, input,
 * activity, distances) or change how they look (alpha, hue, colour fades, outline parameters,
 * silhouettes, render textures, mesh splitting). Every test starts from Play.Reset and runs one
 * action in a "Run" state through Play.State, which enters it on the first frame. The test then
 * checks the values the action stored, or the FSM state the action leads to. Materials come from
 * renderer.material on MeshRenderers added by the helpers, and the asserts read them back the same
 * way.
 */
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// F5 queries, F6 looks.
public class QueryAndLookTests
{
	static readonly Color Red = new Color(1f, 0f, 0f, 1f), Blue = new Color(0f, 0f, 1f, 1f);

	// A mesh renderer whose material has the colour.
	static Material Mat(GameObject go, Color c)
	{
		Material m = go.AddComponent<MeshRenderer>().material;
		m.color = c;
		return m;
	}

	static Material MatOf(GameObject go) { return go.GetComponent<MeshRenderer>().material; }

	// A mesh filter whose mesh has these bounds, with a mesh renderer.
	static void Box(GameObject go, float w, float h)
	{
		// The bounds have zero depth, so a box only covers the XY plane.
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(w, h, 0f)) };
		go.AddComponent<MeshRenderer>();
	}

	[Fact]
	public void ActiveChildSkipsInactiveBranchesAndChecksTag()
	{
		Play.Reset();
		GameObject root = Play.Go("root");
		GameObject off = Play.Go("off", root);
		Play.Go("apple", off);
		off.SetActive(false);
		GameObject box = Play.Go("box", root);
		GameObject tagged = Play.Go("apple", box), plain = Play.Go("apple", box);
		tagged.tag = "HE";
		FsmGameObject found = new FsmGameObject();
		// The apple under the inactive "off" branch must not count. The "Untagged" filter leaves
		// only plain, because tagged carries "HE".
		Play.State(root, new GetActiveChild { gameObject = Play.Owner(), childName = "apple", withTag = "Untagged", storeResult = found, GetFirstActiveGO = false });
		Assert.Same(plain, found.Value);
		// With an empty name, the tag alone picks the child.
		Play.State(root, new GetActiveChild { gameObject = Play.Owner(), childName = "", withTag = "HE", storeResult = found, GetFirstActiveGO = true });
		Assert.Same(tagged, found.Value);
	}

	[Fact]
	public void ChildNumNumWalksTheIndexChainWrappingEachLevel()
	{
		Play.Reset();
		GameObject root = Play.Go("root");
		Play.Go("a", root);
		GameObject b = Play.Go("b", root);
		GameObject b2 = new[] { "b0", "b1", "b2" }.Select(n => Play.Go(n, b)).Last();
		FsmGameObject store = new FsmGameObject();
		// Index 1 picks b, the second child of root. Index 5 wraps over b's three children to 5
		// mod 3 = 2, which is b2.
		Play.State(root, new GetChildNumNum { gameObject = Play.Owner(), childIndexes = new FsmInt[] { 1, 5 }, store = store });
		Assert.Same(b2, store.Value);
	}

	[Fact]
	public void ShopChildByNameWithScaleAndShadowOrWithTag()
	{
		Play.Reset();
		GameObject root = Play.Go("root");
		GameObject small = Play.Go("Item", root);
		small.tag = "HE";
		GameObject shelf = Play.Go("shelf", root);
		shelf.transform.localScale = new Vector3(2f, 2f, 1f);
		Play.Go("Item", shelf); // no shadow below: skipped
		GameObject big = Play.Go("Item", shelf);
		Play.Go("SHADOW", Play.Go("pic", big));
		FsmGameObject found = new FsmGameObject();
		// Both shelf items have a world scale of 2. Only big has a SHADOW object below it, so the
		// first item is skipped.
		Play.State(root, new ShopGetChild { gameObject = Play.Owner(), Scale = 2f, childName = "Item", withTag = "any", storeResult = found });
		Assert.Same(big, found.Value);
		// With Scale 0, the "HE" tag selects the unscaled item.
		Play.State(root, new ShopGetChild { gameObject = Play.Owner(), Scale = 0f, childName = "Item", withTag = "HE", storeResult = found });
		Assert.Same(small, found.Value);
	}

	[Fact]
	public void AnimationNameTimeAndPlaying()
	{
		Play.Reset();
		GameObject go = Play.Go("pers");
		Animation a = go.AddComponent<Animation>();
		a.AddClip(new AnimationClip { name = "Run", length = 2f, wrapMode = WrapMode.Loop }, "Run");
		a.Play("Run");
		FsmString clip = new FsmString();
		FsmFloat time = new FsmFloat(), missing = new FsmFloat { Value = 7f };
		FsmBool playing = new FsmBool();
		Play.State(go, new GetAnimClipName { gameObject = Play.Owner(), animName = "Run", Store = clip });
		Assert.Equal("Run", clip.Value);
		a["Run"].time = 0.5f;
		Play.State(go, new GetAnimTime { gameObject = Play.Owner(), animName = "Run", time = time, normalized = true });
		// A time of 0.5 in a 2-second clip normalizes to 0.25.
		Assert.Equal(0.25f, time.Value);
		// An unknown clip, and later an object with no Animation, leave the stored value at 7 and
		// log a warning.
		Play.State(go, new GetAnimTime { gameObject = Play.Owner(), animName = "Jump", time = missing });
		Assert.Equal(7f, missing.Value);
		Play.State(Play.Go("bare"), new GetAnimTime { gameObject = Play.Owner(), animName = "Run", time = missing });
		Assert.Equal(7f, missing.Value);
		Assert.Contains(Host.log, l => l.StartsWith("Warning: ") && l.EndsWith("Missing animation: Jump"));
		Assert.Contains(Host.log, l => l.StartsWith("Warning: ") && l.EndsWith("Missing animation component: bare"));
		// With EveryFrame the value follows the animation after Stop, and the state never leaves
		// "Run".
		PlayMakerFSM fsm = Play.State(go, new AnimationIsPlaing { gameObject = Play.Owner(), isPlaying = playing, EveryFrame = true });
		Assert.True(playing.Value);
		a.Stop();
		Host.Frame();
		Assert.False(playing.Value);
		Assert.Equal("Run", fsm.At());
	}

	[Fact]
	public void MainCameraParamsAndAspectName()
	{
		Camera cam = Play.Reset();
		cam.transform.position = new Vector3(1f, 2f, -10f);
		FsmFloat x = new FsmFloat(), y = new FsmFloat(), aspect = new FsmFloat();
		FsmVector3 pos = new FsmVector3();
		Play.State(Play.Go("a"), new GetMainCameraParam { XSize = x, YSize = y, aspect = aspect, Pos = pos });
		// The camera has orthographic size 5 and a 1920/1080 aspect, so XSize is 5 × 1.778 ≈ 8.889
		// and YSize is 5.
		Assert.Equal(new[] { 5f * 1920f / 1080f, 5f, 1920f / 1080f }, new[] { x.Value, y.Value, aspect.Value });
		Assert.Equal(new Vector3(1f, 2f, -10f), pos.Value);
		foreach ((float w, string name) in new[] { (16f / 9f, "16on9"), (1.5f, "3on2"), (4f / 3f, "4on3") })
		{
			cam.aspect = w;
			FsmString saved = new FsmString();
			// Each aspect must send its own event and save the same name.
			PlayMakerFSM fsm = Play.State(Play.Go(name), new RZ_CheckAspect { _16on9 = Play.Ev("16on9"), _3on2 = Play.Ev("3on2"), _4on3 = Play.Ev("4on3"), saveAspectName = saved }, "16on9", "3on2", "4on3");
			Assert.Equal(new[] { name, name }, new[] { saved.Value, fsm.At() });
		}
	}

	[Fact]
	public void MouseButtonThroughInputMTFromEnterOn()
	{
		Play.Reset();
		Input.SetMouseButton(0, true);
		FsmBool held = new FsmBool();
		// The button is read on entering the state, so it is already true on the first frame.
		// Later frames keep updating it without leaving "Run".
		PlayMakerFSM fsm = Play.State(Play.Go("a"), new GetMouseButtonWithOnEnter { button = MouseButton.Left, storeResult = held });
		Assert.True(held.Value);
		Input.SetMouseButton(0, false);
		Host.Frame();
		Assert.False(held.Value);
		Assert.Equal("Run", fsm.At());
	}

	[Fact]
	public void ActiveSelfAndActiveInHierarchy()
	{
		Play.Reset();
		GameObject parent = Play.Go("parent"), child = Play.Go("child", parent);
		parent.SetActive(false);
		FsmBool enabled = new FsmBool();
		// The child stays activeSelf even though its parent is inactive, so the result is true.
		Play.State(Play.Go("a"), new RZ_isEnubleGameObject { gameObject = Play.Of(child), everyFrame = false, isEnable = enabled });
		Assert.True(enabled.Value);
		PlayMakerFSM off = Play.State(Play.Go("b"), new RZ_isGOActive { gameObject = Play.Of(child), goIsActive = Play.Ev("ON"), goIsNotActive = Play.Ev("OFF") }, "ON", "OFF");
		parent.SetActive(true);
		// With no events set, the action finishes when the object is active.
		PlayMakerFSM on = Play.State(Play.Go("c"), new RZ_isGOActive { gameObject = Play.Of(child) });
		Assert.Equal(new[] { "OFF", "FINISHED" }, new[] { off.At(), on.At() });
	}

	[Fact]
	public void DistanceToAllChildrenCountsXYOnly()
	{
		Play.Reset();
		GameObject parent = Play.Go("parent");
		Play.Go("c0", parent, 3f, 0f);
		Play.Go("c1", parent).transform.position = new Vector3(0f, 2f, -50f);
		FsmBool far = new FsmBool(), near = new FsmBool();
		// In XY the children lie 3 and 2 units away, and c1's z of -50 is ignored. At 1.5 both are
		// farther, so the result is true. At 2.5, c1 at 2 is within reach, so the result is false;
		// counting z would put c1 50 away.
		Play.State(Play.Go("from"), new RZ_CheckDistanceToAllChildren { fromObj = Play.Owner(), parent = parent, permissibleDistance = 1.5f, storeResult = far });
		Play.State(Play.Go("from"), new RZ_CheckDistanceToAllChildren { fromObj = Play.Owner(), parent = parent, permissibleDistance = 2.5f, storeResult = near });
		Assert.True(far.Value);
		Assert.False(near.Value);
	}

	[Fact]
	public void SetAlphaOwnOrRecursiveClamped()
	{
		Play.Reset();
		GameObject root = Play.Go("root");
		Material m = Mat(root, Red), c = Mat(Play.Go("child", Play.Go("bare", root)), Blue);
		// Not recursive, so only root's alpha changes and the child keeps 1.
		Play.State(root, new RM_SetAlpha { owner = Play.Owner(), alpha = 0.4f, isRecursive = false, everyFrame = false });
		Assert.Equal(new[] { 0.4f, 1f }, new[] { m.color.a, c.color.a });
		FsmFloat alpha = -0.5f;
		// Recursion passes "bare", which has no renderer, to reach the child. The -0.5 is clamped
		// to 0 and written back into the variable.
		Play.State(root, new RM_SetAlpha { owner = Play.Owner(), alpha = alpha, isRecursive = true, everyFrame = false });
		Assert.Equal(new[] { 0f, 0f, 0f }, new[] { m.color.a, c.color.a, alpha.Value });
		// A null owner still finishes.
		Assert.Equal("FINISHED", Play.State(root, new RM_SetAlpha { owner = Play.Of(null), alpha = 1f, isRecursive = false, everyFrame = false }).At());
	}

	[Fact]
	public void HueCopiedAndTagFromIt()
	{
		Play.Reset();
		GameObject from = Play.Go("from"), to = Play.Go("to");
		Mat(from, Red).SetFloat("_H", 0.65f);
		Mat(to, Red);
		// Copies _H from one material to the other and sets a tag that depends on the hue: 0.65
		// gives "VIO".
		Play.State(to, new RN_FOCOL_GetSetHSV { from = from, to = to });
		Assert.Equal(0.65f, MatOf(to).GetFloat("_H"));
		Assert.Equal("VIO", to.tag);
		// A culture with a comma for the decimal mark retags the same way.
		MatOf(from).SetFloat("_H", 0.2f);
		// Under a comma-decimal culture, hue 0.2 gives "GRE".
		Play.InCulture("de-DE", () => Play.State(to, new RN_FOCOL_GetSetHSV { from = from, to = to }));
		Assert.Equal("GRE", to.tag);
	}

	[Fact]
	public void BoxColorGivesHsvShaderAndRandomHue()
	{
		Play.Reset();
		GameObject a = Play.Go("a"), b = Play.Go("b");
		Mat(a, Red);
		Mat(b, Red);
		Play.State(a, new RN_PAR_BoxColor { gameObject = Play.Owner() });
		Play.State(b, new RN_PAR_BoxColor { gameObject = Play.Owner() });
		float h = MatOf(a).GetFloat("_H");
		Assert.Equal("BelderoUber/RGB+A/TC/Color: HSV", MatOf(a).shader.name);
		// The shader is switched and a random hue in [0, 1] is written, so the two objects are
		// expected to differ.
		Assert.True(MatOf(a).HasProperty("_H") && h >= 0f && h <= 1f && h != MatOf(b).GetFloat("_H"));
	}

	// RZ_SetColor in "Run", whose DONE leads to "Done", and a second DONE from there to "Twice".
	static PlayMakerFSM ColorFsm(GameObject go, RZ_SetColor action)
	{
		action.GO = Play.Owner();
		action.ToColor = Color.white;
		action.finishEvent = Play.Ev("DONE");
		PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
		fsm.Fsm.AddState("Run", action).AddTransition("DONE", "Done");
		// A second DONE would reach "Twice", so ending in "Done" shows the finish event is sent
		// once.
		fsm.Fsm.AddState("Done").AddTransition("DONE", "Twice");
		fsm.Fsm.AddState("Twice");
		return fsm;
	}

	[Fact]
	public void SetColorLerpsFromTheTargetsOwnColour()
	{
		Play.Reset();
		GameObject go = Play.Go("go");
		Material m = Mat(go, Red);
		Mat(Play.Go("child", go), Blue);
		PlayMakerFSM fsm = ColorFsm(go, new RZ_SetColor { FromSelfColor = true, time = 1f });
		// After 31 frames, red is expected halfway to white: (1, 0.5, 0.5).
		Host.Frame(31);
		Assert.Equal(new Color(1f, 0.5f, 0.5f, 1f).ToString(), m.color.ToString());
		Assert.Equal("Run", fsm.At());
		Host.Frame(31);
		Assert.Equal("Done", fsm.At());
		Assert.Equal(Color.white, m.color);
	}

	[Fact]
	public void SetColorRecursiveFromGivenColourSendsFinishOnce()
	{
		Play.Reset();
		GameObject go = Play.Go("go");
		Material m = Mat(go, Red), c = Mat(Play.Go("child", go), Blue);
		// Fades from black over 0.5 s and includes the child. After 16 frames the child is
		// mid-grey, and after 36 frames both are white.
		PlayMakerFSM fsm = ColorFsm(go, new RZ_SetColor { FromColor = new Color(0f, 0f, 0f, 1f), isRecursive = true, time = 0.5f });
		Host.Frame(16);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f).ToString(), c.color.ToString());
		Host.Frame(20);
		Assert.Equal("Done", fsm.At());
		Assert.Equal(new[] { Color.white, Color.white }, new[] { m.color, c.color });
	}

	[Fact]
	public void OutlineParamsClampedOnOwnOrEveryRenderer()
	{
		Play.Reset();
		GameObject root = Play.Go("root");
		Material m = Mat(root, Red), c = Mat(Play.Go("child", root), Red);
		// R = 2 is clamped to 1 and written back into r. OutlineA = -1 becomes 0.
		FsmFloat r = 2f;
		RZ_SetOutlineShaderParameters action = new RZ_SetOutlineShaderParameters
		{
			objs = new FsmGameObject[] { root }, R = r, G = 0.5f, B = 0f, A = 1f, OutlineSize = 0.1f, TextureInfluence = new FsmFloat { UseVariable = true },
			OutlineR = 0f, OutlineG = 1f, OutlineB = 0f, OutlineA = -1f, everyFrame = false, recursive = false
		};
		// TextureInfluence uses a variable, so _TexInfluence is never set. Not recursive, so the
		// child gets no outline size.
		Play.State(root, action);
		Assert.Equal(new Color(1f, 0.5f, 0f, 1f), m.color);
		Assert.Equal(new[] { 1f, 0.1f }, new[] { r.Value, m.GetFloat("_OutlineSize") });
		Assert.Equal(new Vector4(0f, 1f, 0f, 0f), m.GetVector("_OutlineColor"));
		Assert.False(m.HasProperty("_TexInfluence") || c.HasProperty("_OutlineSize"));
		action.recursive = true;
		Play.State(root, action);
		Assert.Equal(0.1f, c.GetFloat("_OutlineSize"));
		action.OutlineSize.Value = 0.3f;
		action.recursive = false;
		action.everyFrame = true;
		// With everyFrame and no recursion, only root takes the new size 0.3; the child keeps 0.1.
		Play.State(root, action);
		Assert.Equal(new[] { 0.3f, 0.1f }, new[] { m.GetFloat("_OutlineSize"), c.GetFloat("_OutlineSize") });
	}

	[Fact]
	public void OutlineColorModeOnEveryRendererOnRequest()
	{
		Play.Reset();
		GameObject root = Play.Go("root");
		Material m = Mat(root, Red), c = Mat(Play.Go("child", Play.Go("mid", root)), Red);
		// Recursion crosses "mid", which has no renderer. OutlineColor uses a variable, so no
		// material gets _OutlineColor.
		Play.State(root, new RZ_SetOutlineShaderParametersColorMode
		{
			objs = new FsmGameObject[] { root }, MainColor = Blue, OutlineSize = 0.2f, TextureInfluence = 0.3f, OutlineColor = new FsmColor { UseVariable = true },
			everyFrame = false, recursive = true
		});
		foreach (Material x in new[] { m, c })
		{
			Assert.Equal(Blue, x.color);
			Assert.Equal(new[] { 0.2f, 0.3f }, new[] { x.GetFloat("_OutlineSize"), x.GetFloat("_TexInfluence") });
			Assert.False(x.HasProperty("_OutlineColor"));
		}
		Play.State(root, new RZ_SetOutlineShaderParametersColorMode { objs = new FsmGameObject[] { root }, MainColor = Red, OutlineSize = 0f, TextureInfluence = 0f, OutlineColor = Red, everyFrame = true, recursive = false });
		// Without recursion the second run recolours only root, so the child stays blue.
		Assert.Equal(new[] { Red, Blue }, new[] { m.color, c.color });
	}

	[Fact]
	public void ColorToFloats()
	{
		Play.Reset();
		RZ_ConvertColorToFloat action = new RZ_ConvertColorToFloat { Color = new Color(0.1f, 0.2f, 0.3f, 0.4f) };
		Play.State(Play.Go("a"), action);
		Assert.Equal(new[] { 0.1f, 0.2f, 0.3f, 0.4f }, new[] { action.R.Value, action.G.Value, action.B.Value, action.A.Value });
	}

	[Fact]
	public void ShadowObjectTurnsRenderersToSilhouettesNamedShadow()
	{
		Play.Reset();
		GameObject apple = Play.Go("apple"), leaf = Play.Go("leaf", apple), price = Play.Go("price", apple);
		Texture2D tex = new Texture2D(2, 2), alpha = new Texture2D(2, 2);
		Material m = Mat(apple, Red);
		m.mainTexture = tex;
		m.SetTexture("_MainTex_Alpha", alpha);
		Mat(leaf, Red);
		Color shade = new Color(0f, 0f, 0f, 0.5f);
		// "price" is destroyed and every renderer becomes a SHADOW silhouette. Apple has a
		// _MainTex_Alpha texture and leaf has none, so each gets a different silhouette shader;
		// both textures are kept.
		Play.State(apple, new RZ_CreateShadowObject { obj = Play.Owner(), color = shade, namesForDestroy = new FsmArray { Values = new object[] { "price" } }, isRecursive = true, everyFrame = false });
		Material a = MatOf(apple), l = MatOf(leaf);
		Assert.True(price == null);
		Assert.Equal(new[] { "SHADOW", "SHADOW" }, new[] { apple.name, leaf.name });
		Assert.Equal(new[] { "BelderoUber/RGB+A/TC/Color: Silhouette Alpha", "BelderoUber/RGBA/TC/Color: Silhouette Alpha" }, new[] { a.shader.name, l.shader.name });
		Assert.Equal(new[] { shade, shade }, new[] { a.color, l.color });
		Assert.True(a.GetTexture("_MainTex_Alpha") == alpha && a.mainTexture == tex);
		GameObject pear = Play.Go("pear"), stem = Play.Go("stem", pear);
		Mat(pear, Red);
		Mat(stem, Red);
		// Not recursive, so stem keeps its name and its red colour.
		Play.State(pear, new RZ_CreateShadowObject { obj = Play.Owner(), color = shade, namesForDestroy = new FsmArray(), isRecursive = false, everyFrame = false });
		Assert.Equal(new[] { "SHADOW", "stem" }, new[] { pear.name, stem.name });
		Assert.Equal(Red, MatOf(stem).color);
		Play.State(pear, new RZ_CreateShadowObject { obj = Play.Owner(), color = shade, namesForDestroy = new FsmArray(), isRecursive = false, everyFrame = true });
		Material p = MatOf(pear);
		Host.Frame();
		// With everyFrame the material is rebuilt the next frame: the old one is destroyed and the
		// new one still has the shade colour.
		Assert.True(p == null && MatOf(pear).color == shade);
	}

	[Fact]
	public void RenderTextureSizedFromRecursiveBoundsShownOnAQuad()
	{
		Camera main = Play.Reset();
		GameObject cake = Play.Go("cake", null, 10f, 0f), shots = Play.Go("shots");
		Box(cake, 4f, 2f);
		Box(Play.Go("cherry", cake, 3f, 0f), 2f, 2f);
		Material mat = new Material(Shader.Find("Unlit"));
		// Cake spans x 8..12 and cherry x 12..14, both over y -1..1, so the bounds are 6 × 2
		// centred at (11, 0). That gives orthographic size 1, aspect 3 and a 6 × 2 texture.
		Play.State(cake, new RZ_RenderTexture { gameObject = Play.Owner(), TexParent = shots, mat = new FsmMaterial { Value = mat } });
		Camera cam = main.transform.GetChild(0).GetComponent<Camera>();
		RenderTexture rt = cam.targetTexture;
		Assert.Equal(new Vector3(11f, 0f, -500f), cam.transform.position);
		Assert.Equal(new[] { 1f, 3f, 6f, 2f, 1f }, new[] { cam.orthographicSize, cam.aspect, rt.width, rt.height, cam.renderCount });
		// The camera renders once, then is switched off. Layer 10 matches the culling mask 1 << 10
		// = 1024.
		Assert.True(rt.IsCreated() && !cam.gameObject.activeSelf && cam.gameObject.layer == 10 && cam.cullingMask == 1024);
		Transform quad = shots.transform.GetChild(0);
		Assert.Equal("cake_REND", quad.name);
		Assert.Equal(new Vector3(10f, 0f, -50f), quad.position);
		Assert.True(MatOf(quad.gameObject).mainTexture == rt && MatOf(quad.gameObject).shader == mat.shader);
		Vector3[] v = quad.GetComponent<MeshFilter>().sharedMesh.vertices;
		// The quad's corners are the bounds relative to cake at x 10: (8 − 10, −1) = (−2, −1) and
		// (14 − 10, 1) = (4, 1).
		Assert.Equal(new[] { new Vector3(-2f, -1f, 0f), new Vector3(4f, 1f, 0f) }, new[] { v[0], v[2] });
	}

	[Fact]
	public void SauceCountSplitsPiecesAndHighlights()
	{
		Play.Reset();
		GameObject sauce = Play.Go("sauce");
		GameObject[] pieces = new[] { "p0", "p1" }.Select(n => Play.Go(n, sauce)).ToArray();
		foreach (GameObject p in pieces)
		{
			Box(p, 2f, 2f);
			Play.Go("blick", p).AddComponent<MeshFilter>();
		}
		// One colour leaves the pieces where they are.
		Assert.Equal("FINISHED", Play.State(sauce, new RZ_SetSousCount { ColorCount = 1, Parent = sauce }).At());
		Assert.Equal(Vector3.zero, pieces[0].transform.position);
		PlayMakerFSM fsm = Play.State(sauce, new RZ_SetSousCount { ColorCount = 2, Parent = sauce });
		Mesh m0 = pieces[0].GetComponent<MeshFilter>().sharedMesh, b0 = pieces[0].transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(new[] { 0, 1, 2 }, m0.triangles);
		Assert.Equal(new[] { 3, 0, 2 }, pieces[1].GetComponent<MeshFilter>().sharedMesh.triangles);
		Assert.True(new Vector3(-4f / 3f, 2f / 3f, 0f) == m0.vertices[0]);
		Assert.Equal(m0.vertices, b0.vertices);
		Assert.Equal(m0.triangles, b0.triangles);
		// With two colours each box is split into triangles (0, 1, 2) and (3, 0, 2), and each
		// piece moves to its triangle's centroid, (1/3, 1/3) and (−1/3, −1/3). The corner (−1, 1)
		// minus (1/3, 1/3) is (−4/3, 2/3). Each piece's "blick" child receives the same mesh.
		Assert.True(new Vector3(1f / 3f, 1f / 3f, 0f) == pieces[0].transform.position && new Vector3(-1f / 3f, -1f / 3f, 0f) == pieces[1].transform.position);
		Assert.Equal("FINISHED", fsm.At());
	}
}
