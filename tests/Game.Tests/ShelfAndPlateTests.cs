/*
 * Runs the dress-up shelf, plate and small helper PlayMaker actions one at a time inside a test
 * FSM, moving objects, pointers and touches between Host frames. Each test then reads back
 * positions, names, parents and the state the FSM ends in. Kids and Names build and read small
 * child hierarchies by name. A test re-runs an action with changed inputs by calling
 * SetState("Run") on the same FSM, so the same action instance is entered again with its fields as
 * the test left them.
 */
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

/// <summary>F1 dress-up shelf and F2 plate actions, each run by a PlayMakerFSM state.</summary>
public class ShelfAndPlateTests
{
	/// <summary>
	/// Creates the object under parent (null for the scene root) with one empty child per name, in
	/// order, and returns the new parent.
	/// </summary>
	static GameObject Kids(string name, GameObject parent, params string[] kids)
	{
		GameObject go = Play.Go(name, parent);
		foreach (string k in kids) Play.Go(k, go);
		return go;
	}

	/// <summary>
	/// Child names in sibling order, used to check both which objects were moved and the order they
	/// arrived in.
	/// </summary>
	static string[] Names(GameObject go) { return Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).name).ToArray(); }

	// An FSM that only listens: a global transition per event to a state of that name.
	[Fact]
	public void Distance2dIgnoresDepth()
	{
		Play.Reset();
		// Plane distance of (1,1) and (4,5): dx 3 and dy 4 give 5; the z values 5 and -9 would add
		// 14 if depth counted.
		AN_CRE_2dDistance a = new AN_CRE_2dDistance { vec1 = new Vector3(1f, 1f, 5f), vec2 = new Vector3(4f, 5f, -9f), result = new FsmFloat() };
		Assert.Equal("FINISHED", Play.State(Play.Go("o"), a).At());
		Assert.Equal(5f, a.result.Value, 4);
	}

	[Fact]
	public void ChildNumNumFollowsTheWrappedIndexChainAndSendsNoChildOnAnEmptyLevel()
	{
		Play.Reset();
		GameObject root = Kids("root", null, "a");
		Kids("b", root, "b0", "b1");
		// root has two children, a and b, so index 3 wraps to 3 % 2 = 1 and picks b; index 1 then
		// picks b1.
		AN_CRE_CHILDNUMNUM a = new AN_CRE_CHILDNUMNUM { gameObject = Play.Owner(), childIndexes = new FsmInt[] { 3, 1 }, store = new FsmGameObject(), NoChild = Play.Ev("none") };
		PlayMakerFSM fsm = Play.State(root, a, "none");
		Assert.Equal("b1", a.store.Value.name);
		// Index 0 picks a, which has no children, so the chain stops with NoChild and store is
		// cleared.
		a.childIndexes = new FsmInt[] { 0, 0 };
		fsm.Fsm.SetState("Run");
		Assert.Equal("none", fsm.At());
		Assert.Null(a.store.Value);
	}

	[Fact]
	public void CheckScrollCompletesOnceTheOwnerHoldsStillInY()
	{
		Play.Reset();
		GameObject shelf = Play.Go("shelf", null, 0f, 3f);
		PlayMakerFSM fsm = shelf.AddComponent<PlayMakerFSM>();
		// FINISHED loops back into Run, so the check repeats each frame until it sends done.
		fsm.Fsm.AddState("Run", new AN_CRE_checkScroll { owner = Play.Owner(), scrollComplete = Play.Ev("done") }).AddTransition("FINISHED", "Run").AddTransition("done", "done");
		fsm.Fsm.AddState("done");
		Host.Frame();
		shelf.transform.position = new Vector3(0f, 5f, 0f);
		// This frame still sees y change from 3 to 5; the next sees it unchanged and completes.
		Host.Frame();
		Assert.Equal("Run", fsm.At());
		Host.Frame();
		Assert.Equal("done", fsm.At());
	}

	[Fact]
	public void CompareBackDirectionSignalsBelowMinYUnlessTheOtherPointIsSet()
	{
		Play.Reset();
		GameObject go = Play.Go("dress", null, 0f, 1f);
		AN_CRE_comapreBackDirection a = new AN_CRE_comapreBackDirection { owner = Play.Owner(), minY = 0f, anotherPointIs = false, anotherPoint = Play.Ev("back"), everyFrame = true };
		PlayMakerFSM fsm = Play.State(go, a, "back");
		// At y 1, above minY 0, the action keeps waiting because everyFrame is on.
		Assert.Equal("Run", fsm.At());
		go.transform.position = new Vector3(0f, -1f, 0f);
		Host.Frame();
		Assert.Equal("back", fsm.At());
		// With the flag set, re-entering at y -1 finishes instead of sending the back event.
		a.anotherPointIs = true;
		fsm.Fsm.SetState("Run");
		Assert.Equal("FINISHED", fsm.At());
	}

	[Fact]
	public void DistanceComparTellsTheHandWhenTheItemMovesAndStops()
	{
		Play.Reset();
		PlayMakerFSM hand = Play.Listen(Play.Go("hand"), "moved", "still");
		GameObject item = Play.Go("item");
		Play.State(item, new AN_CRE_distanceCompar
		{
			owner = Play.Owner(), clip = new FsmObject { Value = AudioClip.Create("pick", 8000, 1, 8000, false) }, posChanged = Play.Ev("moved"), posNotChanged = Play.Ev("still"),
			Hand = new FsmEventTarget { target = FsmEventTarget.EventTarget.GameObject, gameObject = Play.Of(hand.gameObject) }
		});
		item.transform.position = new Vector3(0f, 2f, 0f);
		// Four frames after the move the hand has been told moved, and an object named after the
		// clip sits under the main camera.
		Host.Frame(4);
		Assert.Equal("moved", hand.At());
		Assert.NotNull(Camera.main.transform.Find("Audio:pick"));
		// Once the item has stayed at y 2 for five more frames the hand gets still.
		Host.Frame(5);
		Assert.Equal("still", hand.At());
	}

	[Fact]
	public void DressChooserMovesTheRangesItemsUnderTheDressParent()
	{
		Play.Reset();
		GameObject shelf = Play.Go("shelf"), dress = Play.Go("dress");
		Kids("SHLYAPI", shelf, "SHL1", "SHL2");
		GameObject obuv = Play.Go("OBUV", shelf);
		Kids("pairs", obuv, "boots1", "boots2");
		Kids("USI", shelf, "USI1");
		// Indexes 0 to 1 cover SHLYAPI and OBUV but not USI: the hat items move directly, while
		// OBUV's items come out of its pairs child, which stays behind empty.
		Play.State(shelf, new AN_CRE_dressChooser { owner = Play.Owner(), dresParent = dress, startIndex = 0, endIndex = 1 });
		Assert.Equal(new[] { "SHL1", "SHL2", "boots1", "boots2" }, Names(dress));
		Assert.Equal(1, obuv.transform.childCount);
	}

	[Fact]
	public void FoodScrollControlScrollsOnAVerticalDragAndFollowsOnAnAngledOne()
	{
		Play.Reset();
		AN_CRE_foodScrollControl a = new AN_CRE_foodScrollControl { owner = Play.Owner(), scrollerReactionTime = 0.1f, minDistanceToScrollY = 1, minDistanceToScrollX = 1, minAngleTake = 30f, Scroll = Play.Ev("scroll"), FollowMouse = Play.Ev("follow") };
		// The pointer is pressed at the origin before the state starts, so the drag is measured
		// from there.
		Play.Pointer(0f, 0f, true);
		PlayMakerFSM fsm = Play.State(Play.Go("food"), a, "scroll", "follow");
		// 0.3 across and 2 down is nearly vertical and goes past the 1-unit scroll distance.
		Play.Pointer(0.3f, -2f, true);
		Host.Frame(7);
		Assert.Equal("scroll", fsm.At());
		Play.Pointer(0f, 0f, true);
		fsm.Fsm.SetState("Run");
		Host.Frame();
		// A 2-by-2 drag runs at 45 degrees, well off vertical, so the item follows the pointer
		// instead.
		Play.Pointer(2f, 2f, true);
		Host.Frame(7);
		Assert.Equal("follow", fsm.At());
	}

	[Fact]
	public void GetDresControlPicksTheSlotMatchingTheItemUnderTheFinger()
	{
		Play.Reset();
		GameObject pers = Play.Go("pers"), finger = Play.Go("finger");
		GameObject body = Kids("body", pers, "head");
		Kids("set", body, "SHL_slot", "BRO_slot", "OBUV_slot");
		Kids("holder", finger, "BROVI_2");
		AN_CRE_getDresControl a = new AN_CRE_getDresControl { owner = Play.Owner(), dressParent = new FsmGameObject(), underFG = finger, noChild = Play.Ev("none") };
		PlayMakerFSM fsm = Play.State(pers, a, "none");
		// The finger holds BROVI_2, which maps to BRO_slot under the body's set child.
		Assert.Equal("BRO_slot", a.dressParent.Value.name);
		finger.transform.GetChild(0).GetChild(0).name = "boot_7";
		fsm.Fsm.SetState("Run");
		Assert.Equal("OBUV_slot", a.dressParent.Value.name);
		// HAT_1 matches no slot here: no event is sent and the state stays in Run.
		finger.transform.GetChild(0).GetChild(0).name = "HAT_1";
		fsm.Fsm.SetState("Run");
		Assert.Equal("Run", fsm.At());
		// A finger with nothing under it sends noChild.
		a.underFG = Play.Go("empty");
		fsm.Fsm.SetState("Run");
		Assert.Equal("none", fsm.At());
	}

	[Fact]
	public void GetTrueChildPosNamesTheHolderForTheItem()
	{
		Play.Reset();
		GameObject go = Play.Go("item_OCH_3");
		AN_CRE_getTrueChildPos a = new AN_CRE_getTrueChildPos { gameObject = Play.Owner(), trueParent = new FsmString() };
		PlayMakerFSM fsm = Play.State(go, a);
		// The holder name comes from the owner's own name: item_OCH_3 gives OCHKI and boot_3 gives
		// OBUV.
		Assert.Equal("OCHKI", a.trueParent.Value);
		go.name = "boot_3";
		fsm.Fsm.SetState("Run");
		Assert.Equal("OBUV", a.trueParent.Value);
	}

	[Fact]
	public void ScrollerDragsTheShelvesMovesTheEndShelfAcrossAndBroadcastsOnRelease()
	{
		Play.Reset().orthographicSize = 540f;
		GameObject polki = Play.Go("polki");
		BoxCollider bc = polki.AddComponent<BoxCollider>();
		Kids("A", polki, "a0", "a1", "a2");
		Kids("B", polki, "b0", "b1").transform.localPosition = new Vector3(0f, -200f, 0f);
		GameObject c = Kids("C", polki, "c0", "c1", "c2");
		c.transform.localPosition = new Vector3(0f, -400f, 0f);
		PlayMakerFSM other = Play.Listen(Play.Go("other"), "released");
		AN_CRE_scroller s = new AN_CRE_scroller { owner = Play.Owner(), LastElement = new FsmGameObject(), SendEvent = Play.Ev("released") };
		Play.Pointer(0f, 0f, true);
		PlayMakerFSM fsm = Play.State(polki, s, "released");
		Play.Pointer(0f, -80f, true);
		Host.Frame();
		// The shelves follow the 80-unit drag down, and the collider centre moves up 80 so it
		// stays put in world space (-80 + 80 = 0).
		Assert.Equal(-80f, polki.transform.localPosition.y, 3);
		Assert.Equal(80f, bc.center.y, 3);
		// C, the lowest shelf, is the end shelf carried across to the top.
		Assert.Same(c, s.LastElement.Value);
		// C went above A, 25 nearer; its third child left the depth range, so every full shelf shifted back 160.
		Assert.Equal(new Vector3(0f, 200f, 135f), c.transform.localPosition);
		Assert.Equal(-134.9f, c.transform.GetChild(2).localPosition.z, 3);
		// Releasing the pointer broadcasts the event, which reaches both the other FSM and the
		// scroller's own.
		Play.Pointer(0f, -80f, false);
		Host.Frame();
		Assert.Equal("released", other.At());
		Assert.Equal("released", fsm.At());
	}

	[Fact]
	public void SetBoxColliderSetsTheCentre()
	{
		Play.Reset();
		GameObject go = Play.Go("box");
		BoxCollider bc = go.AddComponent<BoxCollider>();
		// All three values are given, so the whole centre is replaced.
		Play.State(go, new AN_CRE_setBoxCollider { obj = Play.Owner(), setXPos = 1f, setYPos = 2f, setZPos = 3f });
		Assert.Equal(new Vector3(1f, 2f, 3f), bc.center);
		// A value left unset keeps that component of the centre.
		Play.State(go, new AN_CRE_setBoxCollider { obj = Play.Owner(), setXPos = 5f });
		Assert.Equal(new Vector3(5f, 2f, 3f), bc.center);
	}

	[Fact]
	public void SetCustomYPosOffsetsYByTheChildsNameAndZByTheParentsDepth()
	{
		Play.Reset();
		GameObject par = Play.Go("par"), go = Kids("slot", null, "SHL_hat");
		par.transform.position = new Vector3(0f, 0f, 5f);
		// Y 10 plus the add for the child's name: SHL_hat takes SHLAdd 5 for 15.
		AN_CRE_setCustomYPos a = new AN_CRE_setCustomYPos { owner = Play.Owner(), Y = 10f, NormalAdd = 1, SHLAdd = 5, BOOTSAdd = 9, DistanceBetweenDressAndPar = 2f, parent = par, storeResultY = new FsmFloat(), storeResultZ = new FsmFloat(), EveryFrame = false };
		PlayMakerFSM fsm = Play.State(go, a);
		Assert.Equal(15f, a.storeResultY.Value);
		Assert.Equal(10f, a.storeResultZ.Value);
		// A name holding boots takes BOOTSAdd 9 for 19, even though it also starts with SHL.
		go.transform.GetChild(0).name = "SHL_boots";
		fsm.Fsm.SetState("Run");
		Assert.Equal(19f, a.storeResultY.Value);
	}

	[Fact]
	public void SetExcePosReparentsAndBuildsTheBootsPair()
	{
		Play.Reset();
		GameObject slot = Play.Go("slot"), boot = Play.Go("BOOT01_L"), food = Play.Go("food"), hat = Play.Go("HAT", null, 3f, 3f);
		GameObject goods = Play.Go("goods", Kids("f00", Play.Go("f0", food), "x"));
		GameObject right = Play.Go("BOOT01R", Play.Go("o1", Kids("OBUV", goods, "o0")));
		Play.Go("BOOT02R", right.transform.parent.gameObject);
		// A plain item like HAT is reparented to the slot and its local position zeroed.
		AN_CRE_setExcePos a = new AN_CRE_setExcePos { gameObject = hat, parent = slot, Food = food, resetLocalPosition = true, resetLocalRotation = true, boots = Play.Go("pair") };
		PlayMakerFSM fsm = Play.State(Play.Go("fsm"), a);
		Assert.Same(slot.transform, hat.transform.parent);
		Assert.Equal(Vector3.zero, hat.transform.localPosition);
		// A left boot instead pulls its right twin BOOT01R out of Food's hierarchy and builds a
		// pair under the slot.
		a.gameObject.Value = boot;
		fsm.Fsm.SetState("Run");
		GameObject pair = a.gameObject.Value;
		Assert.Equal("bootsBOOT01R", pair.name);
		Assert.Same(slot.transform, pair.transform.parent);
		Assert.Equal(new[] { "BOOT01R", "BOOT01_L" }, Names(pair));
		// The right boot is mirrored by a -1 x scale and the left sits at x -65 inside the pair.
		Assert.Equal(new Vector3(-1f, 1f, 1f), right.transform.localScale);
		Assert.Equal(new Vector3(-65f, 0f, 0f), boot.transform.localPosition);
		// With no parent the pair is built at the scene root.
		a.gameObject.Value = Play.Go("BOOT02_L");
		a.parent.Value = null;
		fsm.Fsm.SetState("Run");
		Assert.Equal("bootsBOOT02R", a.gameObject.Value.name);
		Assert.Null(a.gameObject.Value.transform.parent);
	}

	[Fact]
	public void SwitchRendererHidesChildrenBelowMinYAndShowsThemAsTheyRise()
	{
		Play.Reset();
		GameObject list = Play.Go("list");
		// Children at y 3, 1, -1 and -3 with minYPos 0: the top two show and the bottom two hide;
		// deep, a grandchild, keeps its renderer because recursive is off.
		MeshRenderer[] r = new[] { 3f, 1f, -1f, -3f }.Select(y => Play.Go("c", list, 0f, y).AddComponent<MeshRenderer>()).ToArray();
		r = r.Append(Play.Go("deep", r[3].gameObject).AddComponent<MeshRenderer>()).ToArray();
		bool[] On() { return r.Select(x => x.enabled).ToArray(); }
		AN_CRE_switchRenderer a = new AN_CRE_switchRenderer { objs = new[] { Play.Owner() }, recursive = false, minYPos = 0f };
		PlayMakerFSM fsm = Play.State(list, a);
		Assert.Equal(new[] { true, true, false, false, true }, On());
		// Raised by 1.5 the children stand at 4.5, 2.5, 0.5 and -1.5, so the third crosses 0 and
		// shows.
		list.transform.position = new Vector3(0f, 1.5f, 0f);
		Host.Frame();
		Assert.Equal(new[] { true, true, true, false, true }, On());
		// Lowered to -0.5 they stand at 2.5, 0.5, -1.5 and -3.5, and the third hides again.
		list.transform.position = new Vector3(0f, -0.5f, 0f);
		Host.Frame();
		Assert.Equal(new[] { true, true, false, false, true }, On());
		// With recursive on, deep at -3.5 is switched off too.
		a.recursive = true;
		fsm.Fsm.SetState("Run");
		Assert.False(r[4].enabled);
	}

	[Fact]
	public void SwitchRendererWithEveryChildBelowMinYShowsTheFirstAsItRisesAndHidesItAsItDrops()
	{
		Play.Reset();
		GameObject list = Play.Go("list");
		MeshRenderer[] r = new[] { -1f, -3f }.Select(y => Play.Go("c", list, 0f, y).AddComponent<MeshRenderer>()).ToArray();
		Play.State(list, new AN_CRE_switchRenderer { objs = new[] { Play.Owner() }, recursive = false, minYPos = 0f });
		// At 1.5 the first child is at 0.5 and shows; at 0 it is at -1 and hides; the second, at
		// most at -1.5, never shows.
		foreach (float y in new[] { 1.5f, 0f, 1.5f })
		{
			list.transform.position = new Vector3(0f, y, 0f);
			Host.Frame();
			Assert.Equal(new[] { y > 0f, false }, r.Select(x => x.enabled));
		}
	}

	[Fact]
	public void TouchControllerSignalsWhenNoFingerIsDown()
	{
		Play.Reset();
		Input.touches = new[] { new Touch { position = new Vector2(10f, 10f) } };
		PlayMakerFSM fsm = Play.State(Play.Go("o"), new AN_CRE_touchController { nullTouch = Play.Ev("none") }, "none");
		// A single touch keeps the action waiting.
		Assert.Equal("Run", fsm.At());
		Input.touches = new Touch[0];
		Host.Frame();
		Assert.Equal("none", fsm.At());
	}

	[Fact]
	public void TouchCounterReplaysWhenTheNewestOfTwoTouchesIsAboveYMax()
	{
		Play.Reset();
		Touch low = new Touch { position = new Vector2(100f, 100f) }, high = new Touch { position = new Vector2(100f, 900f) };
		Input.touches = new[] { high };
		PlayMakerFSM fsm = Play.State(Play.Go("o"), new AN_CRE_touchCounter { YMax = 800f, replay = Play.Ev("replay") }, "replay");
		// Only the last touch in the array counts as newest: high then low stays in Run, while low
		// then high (900, above YMax 800) replays.
		Input.touches = new[] { high, low };
		Host.Frame();
		Assert.Equal("Run", fsm.At());
		Input.touches = new[] { low, high };
		Host.Frame();
		Assert.Equal("replay", fsm.At());
	}

	[Fact]
	public void BiggerGrowsXAndYToTheSizeThenFinishes()
	{
		Play.Reset();
		GameObject go = Play.Go("food");
		PlayMakerFSM fsm = Play.State(go, new AN_HOL_BIGGER { owner = Play.Owner(), size = 2f });
		// After 29 frames x and y are at 1.5, halfway from 1 to 2, and z is untouched.
		Host.Frame(29);
		Assert.Equal(new[] { 1.5f, 1.5f, 1f }, new[] { go.transform.localScale.x, go.transform.localScale.y, go.transform.localScale.z }.Select(v => Mathf.Round(v * 1000f) / 1000f));
		// The state finishes once x has reached size 2.
		Host.Frame(32);
		Assert.Equal("FINISHED", fsm.At());
		Assert.True(go.transform.localScale.x >= 2f);
	}

	/// <summary>
	/// With 100-wide items on a 600-wide plate, one to three items start at x 0, -50 and -100, 50
	/// further left per extra item; four items use another layout.
	/// </summary>
	[Theory]
	[InlineData(1, 0f, 50f, -500f)]
	[InlineData(2, -50f, 50f, -500f)]
	[InlineData(3, -100f, 50f, -500f)]
	[InlineData(4, -208f, 90f, -42f)]
	public void OnTarelkaLaysTheItemsOutOnThePlate(int count, float x, float y, float z)
	{
		Play.Reset();
		GameObject table = Play.Go("table"), plate = Play.Go("plate", table), food = Play.Go("food", table);
		// The plate is given bounds only, 600 by 100, with no vertices.
		plate.AddComponent<MeshFilter>().mesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(600f, 100f, 0f)) };
		for (int i = 0; i < count; i++) Play.Go("item", food).AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
		Play.State(Play.Go("owner", table), new AN_HOL_OnTarelka { owner = Play.Owner() });
		Assert.Equal(new Vector3(x, y, z), food.transform.GetChild(0).position);
	}

	[Fact]
	public void RandomIndexTakesASlotsValueAndMarksTheSlot()
	{
		Play.Reset();
		AN_HOL_randomINdex a = new AN_HOL_randomINdex { owner = Play.Owner(), arr = new FsmArray { Values = new object[] { 10, 20, 30 } }, storeArr = new FsmArray { Values = new object[3] }, storeIndex = new FsmInt() };
		Play.State(Play.Go("o"), a);
		object[] want = { 10, 20, 30 };
		// storeIndex holds the chosen value (10, 20 or 30), not its position; IndexOf turns it
		// into the slot.
		int slot = System.Array.IndexOf(want, a.storeIndex.Value);
		Assert.True(slot >= 0);
		// storeArr must be a copy of arr with just that slot replaced by -1.
		want[slot] = -1;
		Assert.Equal(want, a.storeArr.Values);
	}

	[Fact]
	public void WaitFramesSendsTheEventAfterTheFrames()
	{
		Play.Reset();
		PlayMakerFSM fsm = Play.State(Play.Go("o"), new AN_HOL_waitFramesDebug { frames = 3, finishEvent = Play.Ev("go") }, "go");
		// Still waiting one frame after the state starts; the event arrives on the next one.
		Host.Frame();
		Assert.Equal("Run", fsm.At());
		Host.Frame();
		Assert.Equal("go", fsm.At());
	}

	[Fact]
	public void AddBoolSortsTheTappedNumberByTheCorrectOne()
	{
		Play.Reset();
		GameObject right = Play.Go("right"), wrong = Play.Go("wrong"), seven = Play.Go("7"), ten = Play.Go("10");
		foreach (GameObject go in new[] { seven, ten })
			Play.State(go, new AddBoolToRightObj { gameObject = Play.Owner(), CorrectNum = 10, CorrectGObjParent = right, InCorrectGObjParent = wrong });
		// 7 is not CorrectNum 10, so it is renamed with an N prefix and moved under the wrong
		// parent; 10 gets R and the right parent.
		Assert.Equal(("N7", wrong.transform), (seven.name, seven.transform.parent));
		Assert.Equal(("R10", right.transform), (ten.name, ten.transform.parent));
	}
}
