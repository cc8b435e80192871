/*
 * Drives widgets fed by InputMT with simulated pointer and key input and checks the store links,
 * views, scene loads and analytics they produce. App() starts the app state with its upsell
 * controller. Tap presses and releases over two frames, and Key does the same for a key, so
 * components see a separate down and up. Results are read from Host.openedUrls, Analytics.events,
 * objects found by name, and listener FSMs that move to a state named after each event they hear.
 * Every test starts from Play.Reset, and those using AppState also clear the Messenger table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>InputMT and what it drives (upsell views, back navigation, movers), analytics and the screenshot key (A8-A11, M4).</summary>
public class InputTests
{
	const string Store = "market://details?id=biz.examplecompany.foodgame";

	/// <summary>The Lite app started as the program starts it: AppState runs the GFV controller and InputMT.</summary>
	static AppState App()
	{
		Play.Reset();
		// Clearing the Messenger listeners keeps handlers added by earlier tests from reacting to
		// this test's broadcasts.
		Messenger.eventTable.Clear();
		GlobalSingletonBehaviour<AppState>.Run(false);
		Host.Frame(6);
		return AppState.instance;
	}

	static GameObject Button(string name, float x, GameObject parent = null)
	{
		GameObject go = Play.Go(name, parent, x);
		go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>Press at x0, release at x1 (a tap when they are the same).</summary>
	static void Tap(float x0, float x1 = float.NaN)
	{
		// Press and release fall in separate frames; releasing at another x is how the tests make
		// a press that must not count as a tap.
		Play.Pointer(x0, 0f, true);
		Host.Frame();
		Play.Pointer(float.IsNaN(x1) ? x0 : x1, 0f, false);
		Host.Frame();
	}

	static void Key(KeyCode key)
	{
		Input.SetKey(key, true);
		Host.Frame();
		Input.SetKey(key, false);
		Host.Frame();
	}

	/// <summary>An FSM idling until one of the events moves it to the state of that name.</summary>
	static IEnumerable<string> Events(string name, string key = "action")
	{
		// Returns the analytics events with this name, each reduced to the value under key, so
		// tests can compare the ordered actions or targets a button logged.
		return Analytics.events.Where(e => e.Key == name).Select(e => (string)e.Value[key]);
	}

	[Fact]
	public void GfvViewCreatedThenBuyTapOpensStoreAndCloses()
	{
		AppState app = App();
		PlayMakerFSM pm = Play.Listen(Play.Go("Listener"), "MG_GFV_CLOSE_UIVIEW");
		bool shown = false;
		Messenger.AddListener<bool>("mg_gfvShowUIView", ok => shown = ok);
		// The name of the second object becomes a suffix of the analytics key, which is why the
		// events below are filed under GetFullVersionButton-Menu.
		Messenger.Broadcast<GameObject, GameObject>("mg_gfvCreateUIView", null, Play.Go("Menu"));
		GameObject view = GameObject.Find("GetFullVersion_en");
		Assert.True(shown && view != null && app.isShowBuyFullVersion);
		Button("Buy", 0f, view).AddComponent<GetFullVersionButton>();
		Tap(0f);
		// One tap opens the store address once and logs touch then open, both with target Buy.
		Assert.Equal(new[] { Store }, Host.openedUrls);
		Assert.Equal(new[] { "touch", "open" }, Events("GetFullVersionButton-Menu"));
		Assert.Equal(new[] { "Buy", "Buy" }, Events("GetFullVersionButton-Menu", "target"));
		// 15 frames let the view close itself: it is then destroyed, the mode is back to None and
		// the close event has been broadcast.
		Host.Frame(15);
		Assert.True(view == null);
		Assert.Equal(MageAppUIViewMode.None, app.uiViewMode);
		Assert.Equal("MG_GFV_CLOSE_UIVIEW", pm.At());
	}

	[Fact]
	public void BuyTapBrokenWhenReleasedOutsideLockedViewShownOrFullInstalled()
	{
		AppState app = App();
		GetFullVersionButton buy = Button("Buy", 0f).AddComponent<GetFullVersionButton>();
		// Four taps that must each stay inert: released 3 units away, widgets locked, a view
		// already shown while checkShowUIView is set, and the full version installed.
		Tap(0f, 3f);
		app.lockWidgets = true;
		Tap(0f);
		app.lockWidgets = false;
		buy.checkShowUIView = true;
		app.uiViewMode = MageAppUIViewMode.InAppView;
		Tap(0f);
		app.uiViewMode = MageAppUIViewMode.None;
		SysUtilsProxy.installedApps.Add("biz.examplecompany.foodgame");
		Tap(0f);
		SysUtilsProxy.installedApps.Clear();
		Assert.Empty(Events("GetFullVersionButton"));
		// FVTSwitchAppController switched to the installed full version instead of the store.
		Assert.Equal(new[] { "biz.examplecompany.foodgame" }, Host.openedUrls);
		// With nothing blocking it, the same button now opens the store.
		Tap(0f);
		Assert.Equal(new[] { "biz.examplecompany.foodgame", Store }, Host.openedUrls);
	}

	[Fact]
	public void BuyTapBehindParentalGateOpensStoreOncePassed()
	{
		AppState app = App();
		Button("Buy", 0f).AddComponent<GetFullVersionButton>().widgetSettings.parentalGate = true;
		Play.Go("Escape").AddComponent<EscapeButton>();
		PlayMakerFSM game = Play.Listen(Play.Go("Game"), "FF2/Escape");
		// The first tap raises the gate and Escape closes it; the escape is used up there and is
		// not passed on as FF2/Escape.
		Tap(0f);
		Key(KeyCode.Escape);
		Assert.True(GameObject.Find("parentalGateUIView(Clone)") == null);
		Assert.False(app.isShowParentalGate);
		Assert.Equal("Idle", game.At());
		Tap(0f);
		GameObject gate = GameObject.Find("parentalGateUIView(Clone)");
		Assert.True(app.isShowParentalGate && gate.transform.parent.gameObject == app.uiContainer);
		// While the gate is up nothing has been opened.
		Assert.Empty(Host.openedUrls);
		((ParentalGateService)app.parentalGateSvc).OnPassed();
		Host.Frame();
		Assert.True(gate == null);
		Assert.False(app.isShowParentalGate);
		Assert.Equal(new[] { Store }, Host.openedUrls);
		Assert.Equal(new[] { "touch", "touch", "open" }, Events("GetFullVersionButton"));
	}

	[Fact]
	public void GfvCloseViewClosesOnTapAndOnBackKey()
	{
		AppState app = App();
		foreach (bool back in new[] { false, true })
		{
			// A null menu object gives analytics keys with no suffix.
			Messenger.Broadcast<GameObject, GameObject>("mg_gfvCreateUIView", null, null);
			GameObject view = GameObject.Find("GetFullVersion_en");
			Button("Close", 2f, view).AddComponent<GFVCloseView>();
			// The first round closes the view with a tap on the close button, the second with the
			// back key.
			if (back) Key(KeyCode.Escape); else Tap(2f);
			Host.Frame(15);
			Assert.True(view == null);
			Assert.False(app.isShowUIView);
		}
		Assert.Equal(new[] { "close", "close" }, Events("GetFullVersionButton"));
	}

	[Fact]
	public void EscapeClosesFormInStartOpensExitInStartStartElseBroadcastsEscape()
	{
		Play.Reset();
		FsmBool block = FsmVariables.GlobalVariables.GetFsmBool("FF2/BlockButtons");
		Play.Go("Escape").AddComponent<EscapeButton>();
		PlayMakerFSM form = Play.Listen(Play.Go("IAP_FORM"), "FunnyFoods/CloseSett");
		PlayMakerFSM game = Play.Listen(Play.Go("Game"), "FF2/Escape");
		// In Start the back key sends CloseSett to IAP_FORM; in StartStart it brings up an EXIT
		// object and broadcasts nothing; in any other scene it sets FF2/BlockButtons and
		// broadcasts FF2/Escape.
		SceneManager.SetActiveScene("Start", 2);
		Key(KeyCode.Escape);
		Assert.Equal("FunnyFoods/CloseSett", form.At());
		SceneManager.SetActiveScene("StartStart", 1);
		Key(KeyCode.Escape);
		Assert.True(GameObject.Find("EXIT") != null);
		Assert.Equal("Idle", game.At());
		SceneManager.SetActiveScene("Level", 3);
		Key(KeyCode.Escape);
		Assert.True(block.Value);
		Assert.Equal("FF2/Escape", game.At());
	}

	[Fact]
	public void BackButtonTapLoadsParentSceneOfRootTree()
	{
		Play.Reset();
		InputMT mt = InputMT.Instance;
		GameObject root = Play.Go("Map");
		// The tree under Map runs Menu, then Kitchen, then Soup; the back button loads the parent
		// of the active scene within this tree.
		Play.Go("Soup", Play.Go("Kitchen", Play.Go("Menu", root)));
		Button("Back", 0f).AddComponent<RZ_BackButton>().root = root;
		PlayMakerFSM loader = Play.Listen(Play.Go("Loader"), "FF2/StartLoadScene");
		SceneManager.SetActiveScene("Soup", 5);
		// Time is stopped first so the test can show that the back button restores it to 1 when it
		// loads.
		Time.timeScale = 0f;
		// Released 3 units away this is not a tap, so no scene loads.
		Tap(0f, 3f);
		Assert.Empty(SceneManager.loaded);
		Tap(0f);
		Assert.Equal("Kitchen", SceneManager.GetActiveScene().name);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("FF2/StartLoadScene", loader.At());
	}

	[Fact]
	public void GetMouseDownSendsMouseDownToGolova()
	{
		Play.Reset();
		InputMT mt = InputMT.Instance;
		GameObject pers = Button("Pers", 0f);
		pers.AddComponent<GetMouseDown>();
		// GOLOVA sits under Body under the pressed object; the press alone, with no release, sends
		// it MOUSE DOWN.
		PlayMakerFSM golova = Play.Listen(Play.Go("GOLOVA", Play.Go("Body", pers)), "MOUSE DOWN");
		Play.Pointer(0f, 0f, true);
		Host.Frame();
		Assert.Equal("MOUSE DOWN", golova.At());
	}

	[Fact]
	public void FirecrackerExplodesOnceOnTapAndOnSwipeIn()
	{
		Play.Reset();
		InputMT mt = InputMT.Instance;
		RZ_FirecrackerExploser[] crackers = new[] { 0f, 2f }.Select(x =>
		{
			GameObject go = Button("Cracker", x);
			go.AddComponent<Animator>().enabled = false;
			go.AddComponent<PlayMakerFSM>().FsmVariables.Add(new FsmFloat("yspd"));
			RZ_FirecrackerExploser f = go.AddComponent<RZ_FirecrackerExploser>();
			f.soundName = "Firecracker";
			return f;
		}).ToArray();
		// The first cracker goes off on a tap; the second when a press begun at x 4 is dragged
		// onto it at x 2.
		Tap(0f);
		Play.Pointer(4f, 0f, true);
		Host.Frame();
		Play.Pointer(2f, 0f, true);
		Host.Frame();
		foreach (RZ_FirecrackerExploser f in crackers)
		{
			Assert.True(f.GetComponent<Animator>().enabled);
			// Each explosion enables the animator, sets yspd to 400 and removes the collider so
			// the cracker cannot be hit again; two firecracker sounds end up playing under the
			// main camera.
			Assert.Equal(400f, f.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmFloat("yspd").Value);
			Assert.Null(f.GetComponent<Collider>());
		}
		Assert.Equal(2, Camera.main.GetComponentsInChildren<AudioSource>().Count(a => a.isPlaying && a.name == "Audio:Firecracker"));
	}

	static string Show(KeyValuePair<string, IDictionary<string, object>> e)
	{
		// Formats an event as name{key=value,...} in the dictionary's own order.
		return e.Key + "{" + string.Join(",", e.Value.Select(kv => kv.Key + "=" + kv.Value)) + "}";
	}

	[Fact]
	public void PlayButtonClickRecordsPlayButton()
	{
		Play.Reset();
		Button("Play", 0f).AddComponent<UAnal_PlayButton>();
		// Pressed off the button and released on it logs nothing; a real tap logs PlayButton with
		// no parameters.
		Play.Pointer(3f, 0f, true);
		Host.Frame();
		Play.Pointer(0f, 0f, false);
		Host.Frame();
		Assert.Empty(Analytics.events);
		Tap(0f);
		Assert.Equal(new[] { "PlayButton{}" }, Analytics.events.Select(Show));
	}

	[Fact]
	public void CustomEventSplitsNameAtFirstUnderscore()
	{
		Play.Reset();
		Play.State(Play.Go("a"), new UAnalCustomEvent { eventName = "Finish_Pizza_2" });
		PlayMakerFSM fsm = Play.State(Play.Go("b"), new UAnalCustomEvent { eventName = "Menu" });
		// The name splits at the first underscore only: Finish with gameName Pizza_2; a name with
		// no underscore is logged as is, with no parameters.
		Assert.Equal(new[] { "Finish{gameName=Pizza_2}", "Menu{}" }, Analytics.events.Select(Show));
		Assert.Equal("FINISHED", fsm.At());
	}

	[Fact]
	public void UniversalCustomEventKeysValueByParameterName()
	{
		Play.Reset();
		Play.State(Play.Go("a"), new UAnalUniversalCustomEvent { eventName = "Eat", parametr = UAnalParameters.Food, parametrValue = "apple" });
		// The parameter key is the enum member's name.
		Assert.Equal(new[] { "Eat{Food=apple}" }, Analytics.events.Select(Show));
	}

	[Fact]
	public void ScreenShotKeyWritesNumberedFilesInPictures()
	{
		Play.Reset();
		string[] vars = { "HOME", "XDG_CONFIG_HOME" };
		// HOME and XDG_CONFIG_HOME point at dataPath during the key presses, so the user pictures
		// folder resolves to the Pictures directory made there; both are restored afterwards.
		string[] saved = vars.Select(Environment.GetEnvironmentVariable).ToArray();
		string pictures = Directory.CreateDirectory(Path.Combine(Host.dataPath, "Pictures")).FullName;
		Screen.width = 8;
		Screen.height = 6;
		Play.Go("Shot").AddComponent<ScreenShot>();
		try
		{
			foreach (string v in vars) Environment.SetEnvironmentVariable(v, Host.dataPath);
			Key(KeyCode.S);
			Key(KeyCode.S);
		}
		finally
		{
			for (int i = 0; i < vars.Length; i++) Environment.SetEnvironmentVariable(vars[i], saved[i]);
		}
		// The second press finds ScreenShot.png already taken and writes ScreenShot1.png.
		Assert.Equal(new[] { "ScreenShot.png", "ScreenShot1.png" }, Directory.GetFiles(pictures).Select(Path.GetFileName).OrderBy(f => f));
		// In a PNG, bytes 16 to 19 hold the IHDR width in big-endian order, so byte 19 is its low
		// byte: 32 is four times the 8-pixel screen width.
		Assert.Equal(8 * 4, File.ReadAllBytes(Path.Combine(pictures, "ScreenShot1.png"))[19]);
	}
}
