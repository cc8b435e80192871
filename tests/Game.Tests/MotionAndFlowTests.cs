/*
 * Runs single PlayMaker actions from the motion, animation and flow sets in small scenes and
 * checks what they change. Play.State gives an object an FSM whose Run state holds the action.
 * At() names the state the FSM is in, so FINISHED marks an action that completed in one pass.
 * Objects made with Play.Listen idle until an event moves them to the state of that name. Ends
 * re-enters Run on a worker task under a five-second limit, catching actions that would loop
 * forever on inputs that leave them no valid choice.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// F7 motion and animation, F8 flow and objects.
public class MotionAndFlowTests
{
	/// <summary>
	/// A float with UseVariable set and no variable counts as none in PlayMaker, which the actions
	/// here read as leaving that value unchanged.
	/// </summary>
	static FsmFloat None() { return new FsmFloat { UseVariable = true }; }

	static Animation Anim(GameObject go, params string[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		// Each clip is one second long and is stored under its own name.
		foreach (string c in clips) a.AddClip(new AnimationClip { name = c, length = 1f }, c);
		return a;
	}

	// Enters "Run" again off the test's thread; an entry still looping after 5 s is let out by unstick, and the case fails.
	static void Ends(PlayMakerFSM fsm, System.Action unstick)
	{
		// SetState re-enters Run and runs its actions; on a separate task, an entry that never
		// returns can be timed out.
		Task t = Task.Run(() => fsm.Fsm.SetState("Run"));
		bool ended = t.Wait(5000);
		// The stuck task is let out and awaited so it does not keep running into later tests.
		if (!ended) { unstick(); t.Wait(); }
		Assert.True(ended, "the entry does not end");
	}

	[Fact]
	public void FlyingBubbleDriftsAndWobbles()
	{
		Play.Reset();
		GameObject bubble = Play.Go("bubble");
		Play.State(bubble, new Bubbles_FlyingBubble { owner = Play.Owner(), xspd = 1f, yspd = 2f, xa = 0.5f, ya = 0.25f, xt = 1f, yt = 1f });
		Host.Frame();
		// The expected position counts two steps of elapsed time after one frame; at 1/60 s t is
		// 1/30, giving about (0.0500, 0.3165).
		float t = 2 * Host.deltaTime;
		Vector3 expected = new Vector3(t + Mathf.Sin(t) * 0.5f, 2 * t + Mathf.Cos(t) * 0.25f, 0f);
		Assert.True((bubble.transform.position - expected).magnitude < 1e-4f, bubble.transform.position.ToString());
	}

	[Fact]
	public void PhysicsControlFreezesAndStopsForce()
	{
		Play.Reset();
		GameObject body = Play.Go("body");
		Rigidbody2D rb = body.AddComponent<Rigidbody2D>();
		ConstantForce2D force = body.AddComponent<ConstantForce2D>();
		// The collider's object is two levels under the rigidbody, so the action has to look up
		// the hierarchy to reach the body and its force.
		GameObject owner = Play.Go("piece", Play.Go("holder", body));
		BoxCollider2D col = owner.AddComponent<BoxCollider2D>();
		Play.State(owner, new RN_PhisicsControl());
		Assert.True(col.isTrigger);
		Assert.Equal(RigidbodyConstraints2D.FreezeRotation, rb.constraints);
		Assert.False(force.enabled);
	}

	[Fact]
	public void SetForceKeepsNoneAxis()
	{
		Play.Reset();
		GameObject go = Play.Go("go");
		ConstantForce2D f = go.AddComponent<ConstantForce2D>();
		f.force = new Vector2(1f, 2f);
		// y is none, so only x changes: (1,2) becomes (3,2).
		Play.State(go, new RN_SetForse { go = Play.Owner(), x = 3f, y = None() });
		Assert.Equal(new Vector2(3f, 2f), f.force);
	}

	[Fact]
	public void BoxControlScalesToLongSideRaisesAndRemovesCollider()
	{
		Play.Reset();
		GameObject food = Play.Go("food", Play.Go("box"));
		food.AddComponent<BoxCollider>().size = new Vector3(2f, 4f, 1f);
		// The collider's long side is 4, and index 2 gives an xy scale of 0.5, which is 2/4, with
		// z at 0.1; the food is raised to y 1 and the collider is removed.
		Play.State(food, new RN_PAR_BoxControl { food = food, index = 2f });
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.1f), food.transform.localScale);
		Assert.Equal(new Vector3(0f, 1f, 0f), food.transform.localPosition);
		Assert.Null(food.GetComponent<BoxCollider>());
	}

	[Fact]
	public void AnimationNameAnimatorAndParticleSettings()
	{
		Play.Reset();
		GameObject go = Play.Go("go");
		Anim(go, "Idle", "Jump");
		Animator animator = go.AddComponent<Animator>();
		animator.applyRootMotion = true;
		ParticleSystem ps = go.AddComponent<ParticleSystem>();
		FsmString animName = new FsmString();
		FsmFloat rate = 4f;
		// Three single-pass actions: the name variable gets the first clip, Idle; root motion is
		// turned off; the emitter takes rate 4 and size 0.3.
		Play.State(go, new RN_PAR_Animation { gameObject = go, animName = animName });
		Play.State(go, new RN_ChangeAnimatorPar { go = Play.Owner() });
		Play.State(go, new SetRateAndSpeed { gameObject = Play.Owner(), emissionRate = rate, size = 0.3f });
		Assert.Equal("Idle", animName.Value);
		Assert.False(animator.applyRootMotion);
		Assert.Equal(4f, ps.emissionRate);
		Assert.Equal(0.3f, ps.startSize);
		// A new value in the rate variable reaches the emitter on the next frame, so that action
		// keeps applying while its state is active.
		rate.Value = 9f;
		Host.Frame();
		Assert.Equal(9f, ps.emissionRate);
	}

	[Fact]
	public void ResetPlayingAnimationRewindsAndStopsOnlyPlayingClips()
	{
		Play.Reset();
		GameObject go = Play.Go("go");
		Animation a = Anim(go, "Run", "Idle");
		a.Play("Run");
		a["Run"].time = 0.5f;
		a["Idle"].time = 0.3f;
		// Only the playing clip is rewound and stopped; Idle, not playing, keeps its time of 0.3.
		Play.State(go, new RZ_ResetPlayingAnimation { gameObject = new[] { Play.Owner() } });
		Assert.Equal(0f, a["Run"].time);
		Assert.False(a.isPlaying);
		Assert.Equal(0.3f, a["Idle"].time);
	}

	[Fact]
	public void RandomAnimAvoidsTheLastPicksAndSetsClipSpeed()
	{
		Play.Reset();
		GameObject owner = Play.Go("shelf");
		for (int i = 0; i < 4; i++) Anim(Play.Go("child" + i, owner), "W_1");
		FsmGameObject picked = new FsmGameObject();
		FsmString clip = new FsmString();
		FsmFloat speed = new FsmFloat();
		PlayMakerFSM fsm = Play.State(owner, new RZ_START_GetRandomAnim { gameObject = picked, name = clip, speed = speed });
		List<GameObject> picks = new List<GameObject> { picked.Value };
		// Re-entering Run three times gives four picks that must all differ across the four
		// children; each run writes the clip W_1 and a speed of 0.6.
		for (int i = 0; i < 3; i++)
		{
			fsm.Fsm.SetState("Run");
			picks.Add(picked.Value);
		}
		Assert.Equal(4, picks.Distinct().Count());
		Assert.Equal("W_1", clip.Value);
		Assert.Equal(0.6f, speed.Value);
	}

	[Fact]
	public void RandomAnimGoesOnWithFewChildrenOrManyClips()
	{
		Play.Reset();
		GameObject owner = Play.Go("shelf");
		Anim(Play.Go("child0", owner), "W_1", "W_2", "W_3", "W_4");
		PlayMakerFSM fsm = Play.State(owner, new RZ_START_GetRandomAnim { gameObject = new FsmGameObject(), name = new FsmString(), speed = new FsmFloat() });
		// With one child holding four clips the first run finishes; Ends then checks that a second
		// run also ends, adding a spare child if it hangs.
		Assert.Equal("FINISHED", fsm.At());
		Ends(fsm, () => Play.Go("spare", owner));
		// Two more children with no Animation at all, then four runs that must each end.
		Play.Go("child1", owner);
		Play.Go("child2", owner);
		for (int i = 0; i < 4; i++) Ends(fsm, () => Play.Go("spare", owner));
	}

	[Fact]
	public void RandFoodAnimPicksAnEnabledFlagName()
	{
		Play.Reset();
		RZ_RandFoodAnim action = new RZ_RandFoodAnim { storeString = new FsmString() };
		// Sets every FsmBool field by reflection so that only PERS_URA and PERS_SHTIRIT are on;
		// the stored string must be one of those names.
		foreach (var f in typeof(RZ_RandFoodAnim).GetFields().Where(f => f.FieldType == typeof(FsmBool)))
			f.SetValue(action, new FsmBool { Value = f.Name == "PERS_URA" || f.Name == "PERS_SHTIRIT" });
		Play.State(Play.Go("pers"), action);
		Assert.Contains(action.storeString.Value, new[] { "PERS_URA", "PERS_SHTIRIT" });
		foreach (var f in typeof(RZ_RandFoodAnim).GetFields().Where(f => f.FieldType == typeof(FsmBool)))
			((FsmBool)f.GetValue(action)).Value = false;
		// With every flag off the action still finishes.
		Assert.Equal("FINISHED", Play.State(Play.Go("none"), action).At());
	}

	[Fact]
	public void SendEventToChildFollowsTheIndexPath()
	{
		Play.Reset();
		GameObject root = Play.Go("root");
		GameObject a = Play.Go("a", root), b = Play.Go("b", root);
		GameObject b0 = Play.Go("b0", b), b1 = Play.Go("b1", b);
		PlayMakerFSM lb = Play.Listen(b, "PING"), lb1 = Play.Listen(b1, "PING"), la = Play.Listen(a, "PING");
		// A second PING sends b1 back to Idle, so b1 showing PING after the recursive send proves
		// it got exactly one event.
		lb1.Fsm.GetState("PING").AddTransition("PING", "Idle");
		// childLevel is a path of child indices from the owner: {1,1} is the second child b, then
		// its second child b1. Without recursive only b1 hears the event; with it, b on the way
		// hears it too.
		Play.State(root, new RZ_SendEventToChild { gameObject = Play.Owner(), sendEvent = Play.Ev("PING"), childLevel = new FsmInt[] { 1, 1 }, recursive = false });
		Assert.Equal(new[] { "Idle", "PING", "Idle" }, new[] { lb.At(), lb1.At(), la.At() });
		lb1.Fsm.SetState("Idle");
		Play.State(root, new RZ_SendEventToChild { gameObject = Play.Owner(), sendEvent = Play.Ev("PING"), childLevel = new FsmInt[] { 1, 1 }, recursive = true });
		Assert.Equal(new[] { "PING", "PING" }, new[] { lb.At(), lb1.At() });
		// {0} reaches a; an index past the children ({2}) or an empty path still lets the state
		// finish.
		Play.State(root, new RZ_SendEventToChild { gameObject = Play.Owner(), sendEvent = Play.Ev("PING"), childLevel = new FsmInt[] { 0 }, recursive = false });
		Assert.Equal("PING", la.At());
		Assert.Equal("FINISHED", Play.State(root, new RZ_SendEventToChild { gameObject = Play.Owner(), sendEvent = Play.Ev("PING"), childLevel = new FsmInt[] { 2 }, recursive = false }).At());
		Assert.Equal("FINISHED", Play.State(root, new RZ_SendEventToChild { gameObject = Play.Owner(), sendEvent = Play.Ev("PING"), childLevel = new FsmInt[0], recursive = false }).At());
	}

	[Fact]
	public void SendEventToParentReachesTheParentNotTheStart()
	{
		Play.Reset();
		GameObject top = Play.Go("top"), mid = Play.Go("mid", top), start = Play.Go("start", mid);
		PlayMakerFSM lTop = Play.Listen(top, "PING"), lMid = Play.Listen(mid, "PING"), lStart = Play.Listen(start, "PING");
		// parentLevel counts up from the owner: 1 is mid, 2 is top. With recursive, the objects in
		// between, here mid, hear it as well, but never the owner itself.
		Play.State(start, new RZ_SendEventToParent { gameObject = Play.Owner(), sendEvent = Play.Ev("PING"), parentLevel = 1, recursive = false });
		Assert.Equal(new[] { "Idle", "PING", "Idle" }, new[] { lTop.At(), lMid.At(), lStart.At() });
		lMid.Fsm.SetState("Idle");
		Play.State(start, new RZ_SendEventToParent { gameObject = Play.Owner(), sendEvent = Play.Ev("PING"), parentLevel = 2, recursive = false });
		Assert.Equal(new[] { "PING", "Idle" }, new[] { lTop.At(), lMid.At() });
		lTop.Fsm.SetState("Idle");
		Play.State(start, new RZ_SendEventToParent { gameObject = Play.Owner(), sendEvent = Play.Ev("PING"), parentLevel = 2, recursive = true });
		Assert.Equal(new[] { "PING", "PING", "Idle" }, new[] { lTop.At(), lMid.At(), lStart.At() });
		// top has no parent, and the action still finishes.
		Assert.Equal("FINISHED", Play.State(top, new RZ_SendEventToParent { gameObject = Play.Owner(), sendEvent = Play.Ev("PING"), parentLevel = 1, recursive = false }).At());
	}

	[Fact]
	public void SendEventToManyGOsAtOnceOrAfterDelay()
	{
		Play.Reset();
		GameObject a = Play.Go("a"), b = Play.Go("b");
		PlayMakerFSM la = Play.Listen(a, "PING"), lb = Play.Listen(b, "PING");
		FsmEventTarget[] targets = new[] { a, b }.Select(g => new FsmEventTarget { target = FsmEventTarget.EventTarget.GameObject, gameObject = Play.Of(g) }).ToArray();
		PlayMakerFSM sender = Play.State(Play.Go("sender"), new RZ_SendEventToManyGOs { eventTarget = targets, sendEvent = Play.Ev("PING"), delay = 0.5f });
		// With a delay of 0.5 the sender waits in Run and no target has heard the event yet.
		Assert.Equal(new[] { "Idle", "Idle", "Run" }, new[] { la.At(), lb.At(), sender.At() });
		// 40 steps are about 0.67 s, past the delay, so both targets get PING and the sender
		// finishes.
		Host.Frame(40);
		Assert.Equal(new[] { "PING", "PING", "FINISHED" }, new[] { la.At(), lb.At(), sender.At() });
		PlayMakerFSM lc = Play.Listen(Play.Go("c"), "PING");
		Host.Frame();
		// A delay of 0 delivers within the same state entry.
		Play.State(Play.Go("now"), new RZ_SendEventToManyGOs { eventTarget = new[] { new FsmEventTarget { target = FsmEventTarget.EventTarget.GameObject, gameObject = Play.Of(lc.gameObject) } }, sendEvent = Play.Ev("PING"), delay = 0f });
		Assert.Equal("PING", lc.At());
	}

	[Fact]
	public void LockScreenTogglesCameraColliderAndBlockButtons()
	{
		Camera cam = Play.Reset();
		BoxCollider blocker = cam.gameObject.AddComponent<BoxCollider>();
		FsmBool block = FsmVariables.GlobalVariables.GetFsmBool("FF2/BlockButtons");
		// Lock enables the collider on the main camera and sets FF2/BlockButtons; Unlock clears
		// both.
		Play.State(Play.Go("a"), new RZ_LOCK_SCREEN { Status = RZ_LOCK_SCREEN.StatusEnum.Lock });
		Assert.True(blocker.enabled && block.Value);
		Play.State(Play.Go("b"), new RZ_LOCK_SCREEN { Status = RZ_LOCK_SCREEN.StatusEnum.Unlock });
		Assert.False(blocker.enabled || block.Value);
	}

	[Fact]
	public void ResetGlobalVariablesClearsEachList()
	{
		Play.Reset();
		FsmInt i = 5;
		FsmFloat f = 2f;
		FsmString s = "x";
		FsmGameObject g = Play.Go("g");
		// Each listed variable is reset to its type's empty value: 0, 0, the empty string and
		// null.
		Play.State(Play.Go("a"), new RZ_ResetGlobalVariables { intVariable = new[] { i }, floatVariable = new[] { f }, stringVariable = new[] { s }, gameobjectVariable = new[] { g } });
		Assert.Equal(0, i.Value);
		Assert.Equal(0f, f.Value);
		Assert.Equal("", s.Value);
		Assert.Null(g.Value);
	}

	[Fact]
	public void DestroyAllChildrenRemovesThemAtTheEndOfTheFrame()
	{
		Play.Reset();
		GameObject parent = Play.Go("parent");
		GameObject c0 = Play.Go("c0", parent), c1 = Play.Go("c1", parent);
		Play.State(parent, new DestroyAllChildrenGO { gameObject = Play.Owner() });
		// Both children compare equal to null, and the parent has none left by the time Play.State
		// returns.
		Assert.True(c0 == null && c1 == null);
		Assert.Equal(0, parent.transform.childCount);
	}

	[Fact]
	public void RandIntStaysInRangeAndAvoidsExcept()
	{
		Play.Reset();
		FsmInt result = new FsmInt();
		// Range 0 to 3 with the max included and 1 excepted: 60 runs must give exactly 0, 2 and 3.
		RZ_RandIntWithParams action = new RZ_RandIntWithParams { min = 0, max = 3, inclusiveMax = true, except = 1, on = true, storeResult = result };
		PlayMakerFSM fsm = Play.State(Play.Go("a"), action);
		HashSet<int> seen = new HashSet<int>();
		for (int n = 0; n < 60; n++) { fsm.Fsm.SetState("Run"); seen.Add(result.Value); }
		Assert.Equal(new[] { 0, 2, 3 }, seen.OrderBy(x => x));
		// Now the only value in range is the excepted one; the run must still end and store 5.
		action.min = 5; action.max = 5; action.except = 5;
		// If the run hangs, except is moved out of range to let it out.
		Ends(fsm, () => action.except = -1);
		Assert.Equal(5, result.Value);
	}

	[Fact]
	public void StringPartAndVector2()
	{
		Play.Reset();
		FsmString output = new FsmString();
		// Removes deleteStr when the input contains it and passes the input through unchanged when
		// not, finishing either way.
		PlayMakerFSM removed = Play.State(Play.Go("a"), new RZ_RemoveStringPart { inputStr = "FoodApple", deleteStr = "Food", outputStr = output });
		Assert.Equal("Apple", output.Value);
		PlayMakerFSM kept = Play.State(Play.Go("b"), new RZ_RemoveStringPart { inputStr = "Pear", deleteStr = "Food", outputStr = output });
		Assert.Equal("Pear", output.Value);
		Assert.Equal(new[] { "FINISHED", "FINISHED" }, new[] { removed.At(), kept.At() });
		FsmVector2 v = new FsmVector2();
		// x is none, so the value's x of 1 stays and y becomes 5.
		Play.State(Play.Go("c"), new RZ_SetVector2 { Vector2Variable = v, Vector2Value = new Vector2(1f, 2f), x = None(), y = 5f });
		Assert.Equal(new Vector2(1f, 5f), v.Value);
	}

	[Theory]
	[InlineData("ru", 3, "dayZ")]
	[InlineData("ru", 12, "dayS")]
	[InlineData("en", 1, "day")]
	[InlineData("en", 7, "dayS")]
	public void MapDayFormShowsThePluralForLanguageAndCount(string lang, int days, string shown)
	{
		Play.Reset();
		FsmVariables.GlobalVariables.GetFsmString("FF2/GameLang").Value = lang;
		FsmVariables.GlobalVariables.GetFsmInt("FF2/soonDays").Value = days;
		GameObject owner = Play.Go("days");
		foreach (string n in new[] { "day", "dayZ", "dayS" }) Play.Go(n, owner).SetActive(false);
		// Exactly one child stays active: for ru, 3 takes dayZ and 12 takes dayS; for en, 1 takes
		// day and 7 takes dayS.
		Play.State(owner, new RZ_MapDayForm());
		Assert.Equal(new[] { shown }, owner.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
	}

	[Fact]
	public void PlatformOrientationAndUnloadAssets()
	{
		Play.Reset();
		GameObject owner = Play.Go("platforms");
		GameObject android = Play.Go("Android", Play.Go("group", owner));
		android.SetActive(false);
		// Android is a grandchild under group; the action activates it and finishes.
		Assert.Equal("FINISHED", Play.State(owner, new RZ_PlatformSetActiveGO()).At());
		Assert.True(android.activeSelf);
		Screen.autorotateToPortrait = Screen.autorotateToLandscapeLeft = true;
		// fixOrientation turns autorotation off, autorotateToLandscape allows both landscape sides
		// but not portrait, and orientation sets the screen directly.
		Play.State(Play.Go("a"), new RZ_SetScreenOrientation { fixOrientation = true });
		Assert.False(Screen.autorotateToPortrait || Screen.autorotateToLandscapeLeft);
		Play.State(Play.Go("b"), new RZ_SetScreenOrientation { autorotateToLandscape = true });
		Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight && !Screen.autorotateToPortrait);
		Play.State(Play.Go("c"), new RZ_SetScreenOrientation { orientation = ScreenOrientation.Portrait });
		Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
		Play.State(Play.Go("d"), new UnloadUnusedAssets());
		// The action calls Resources.UnloadUnusedAssets exactly once.
		Assert.Equal(1, Resources.unloadUnusedAssetsCalls);
	}

	[Fact]
	public void CreateObjectMakesNamedTaggedParentedCopies()
	{
		Play.Reset();
		GameObject source = Play.Go("Apple", null, 1f, 1f);
		source.tag = "HE";
		GameObject parent = Play.Go("plate", null, 5f, 0f);
		FsmGameObject stored = new FsmGameObject();
		// Three copies are made under plate and storeObject keeps the last. With tag left empty,
		// the copies keep the source name and its tag HE. With LocalPosition false, position
		// (2,3,0) is in world space even though plate sits at x 5.
		Play.State(Play.Go("spawner"), new RZ_CreateObject
		{
			gameObject = source, tag = "", position = new Vector3(2f, 3f, 0f), rotation = new FsmVector3 { UseVariable = true }, storeObject = stored,
			parentObject = Play.Of(parent), resetLocalPosition = false, resetLocalRotation = false, getSourceObjectName = true, LocalPosition = false,
			getSourceObjectRotation = false, useUnloadAssets = false, newObjectCount = 3
		});
		Assert.Equal(3, parent.transform.childCount);
		Transform copy = parent.transform.GetChild(2);
		Assert.Same(copy.gameObject, stored.Value);
		Assert.Equal("Apple", copy.name);
		Assert.Equal("HE", copy.tag);
		Assert.Equal(new Vector3(2f, 3f, 0f), copy.position);
	}

	[Fact]
	public void AddComponentByNameStoresSetsAndRemovesOnExit()
	{
		Play.Reset();
		GameObject go = Play.Go("go");
		FsmObject stored = new FsmObject();
		RZ_AddComponent action = new RZ_AddComponent { gameObject = Play.Owner(), component = "BoxCollider", storeComponent = stored, removeOnExit = true };
		// The property setter targets the stored component, so isTrigger is set on the collider
		// just added.
		action.property.TargetObject = stored;
		action.property.PropertyName = "isTrigger";
		action.property.Value = true;
		Play.State(go, action);
		BoxCollider added = (BoxCollider)stored.Value;
		// The component is removed when the state exits, so the same reference then compares equal
		// to null under Unity's destroyed-object equality.
		Assert.True(added.isTrigger);
		Assert.True(added == null && go.GetComponent<BoxCollider>() == null);
	}

	[Fact]
	public void AddComponentWithAnUnknownNameLogsAndFinishes()
	{
		Play.Reset();
		PlayMakerFSM fsm = Play.State(Play.Go("go"), new RZ_AddComponent { gameObject = Play.Owner(), component = "NoSuchComponent", storeComponent = new FsmObject(), removeOnExit = false });
		Assert.Equal("FINISHED", fsm.At());
		// An unknown name is logged and the state still finishes.
		Assert.Contains(Host.log, l => l.Contains("Can't add component: NoSuchComponent"));
	}

	[Fact]
	public void SetGOTemplateGivesTheFsmTheTemplate()
	{
		Play.Reset();
		GameObject target = Play.Go("target");
		PlayMakerFSM targetFsm = Play.Listen(target, "PING");
		FsmTemplate template = ScriptableObject.CreateInstance<FsmTemplate>();
		template.fsm.AddState("FromTemplate");
		Play.State(Play.Go("setter"), new RZ_SetGOTemplate { GameObject = Play.Of(target), template = template });
		// The target FSM takes the template and is then in its state FromTemplate.
		Assert.Same(template, targetFsm.FsmTemplate);
		Assert.Equal("FromTemplate", targetFsm.At());
	}
}
