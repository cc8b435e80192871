using System;
using System.IO;
using System.Linq;
using FunnyFoods;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>A1-A4: app start, settings, AppState calls, language.</summary>
public class AppTests
{
	static readonly RemoteServer server = new RemoteServer();

	/// <summary>Host.Reset on a data folder (a new one if null), the main camera, downloads sent to the local server.</summary>
	static string Reset(string dir = null)
	{
		Host.Reset(dir);
		// The MainCamera tag is what lets Camera.main find this camera. The UI container test
		// depends on that.
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		WWW.redirectTo = server.BaseUrl;
		return Host.dataPath;
	}

	/// <summary>The same device's data on the next launch (MgLocalPrefs is read afresh from the copy).</summary>
	static string NextRun(string dir)
	{
		// This first Reset only makes an empty folder to copy into. The second Reset on that
		// folder is the one that matters, because Host.Reset reloads PlayerPrefs from the copied
		// files.
		string next = Reset();
		foreach (string f in Directory.GetFiles(dir)) File.Copy(f, Path.Combine(next, Path.GetFileName(f)), true);
		return Reset(next);
	}

	/// <summary>
	/// Several tests use this instance without calling Run first.
	/// </summary>
	static AppState App { get { return GlobalSingletonBehaviour<AppState>.instance; } }

	/// <summary>Writes serialized fields the way the asset is read.</summary>
	static void Patch(object target, string json) { JsonConvert.PopulateObject(json, target, SerializedFields.Settings); }

	[Fact]
	public void FirstRunWritesLocalPrefsAndDeviceInfoOncePerInstall()
	{
		string dir = Reset();
		GlobalSingletonBehaviour<AppState>.Run(false);
		MgLocalPrefs prefs = MgLocalPrefs.instance;
		string firstRun = prefs["firstRunApp"];
		Assert.Equal(new[] { "1.2.0.0", "1.2.0.0" }, new[] { prefs["firstVer"], prefs["curVer"] });
		Assert.False(string.IsNullOrEmpty(firstRun) || string.IsNullOrEmpty(prefs["firstRunCurVer"]));
		Assert.Single(Analytics.events, e => e.Key == "DeviceInfo");
		Assert.Equal(new[] { 60, -1, 2 }, new[] { Application.targetFrameRate, Screen.sleepTimeout, App.loadingSceneIndex });

		// The copied data must be seen as a returning install. No DeviceInfo event is sent again,
		// firstRunApp keeps its first value, and ua_DeviceInfo reads 1.
		NextRun(dir);
		GlobalSingletonBehaviour<AppState>.Run(false);
		Assert.Empty(Analytics.events);
		Assert.Equal(firstRun, MgLocalPrefs.instance["firstRunApp"]);
		Assert.Equal("1", MgLocalPrefs.instance["ua_DeviceInfo"]);
		// A culture with another time separator and decimal mark writes the same forms.
		Play.InCulture("fi-FI", () => { Reset(); GlobalSingletonBehaviour<AppState>.Run(false); });
		Assert.Matches(@"^\d{4}\.\d\d\.\d\d \d\d:\d\d:\d\d\.\d{3}$", MgLocalPrefs.instance["firstRunApp"]);
		Assert.Contains(".", (string)Analytics.events.Single(e => e.Key == "DeviceInfo").Value["Aspect"]);
	}

	[Theory]
	[InlineData("Lite", false, true, "AppDomainController AppsIdContoller OneSignalPushController GFVController FVTSwitchAppController InputMT CPStateController")]
	[InlineData("Full", false, true, "AppDomainController AppsIdContoller OneSignalPushController InputMT CPStateController")]
	[InlineData("Lite", true, false, "AppDomainController AppsIdContoller IAPProxyController CPStateController")]
	public void StartRunsEachControllerInOrderUnderItsConditions(string edition, bool iap, bool flags, string expected)
	{
		Reset();
		AppSettings settings = AppSettings.instance;
		// The flags parameter drives three switches at once: _trackFullVersion, the push service's
		// _enabled and _usingInputMT. For example, row three (Lite, IAP on, flags off) loses the
		// push, full-version and InputMT controllers and gains IAPProxyController.
		Patch(settings.appInfo, "{'_activeAppType':'" + edition + "','_trackFullVersion':" + flags.ToString().ToLower() + "}");
		settings.iap.enabled = iap;
		Patch(settings.pns, "{'_enabled':" + flags.ToString().ToLower() + "}");
		Patch(PrjSettings.instance.activePlatformSettings, "{'_usingInputMT':" + flags.ToString().ToLower() + "}");
		GlobalSingletonBehaviour<AppState>.Run(false);
		var started = new System.Collections.Generic.List<string>();
		// Type names are added in the order they first appear, each once, over eight frames. The
		// expected string therefore fixes both which controllers exist and the order they show up.
		// A controller that first appears after the eighth frame would not be seen.
		for (int i = 0; i < 8; i++)
		{
			Host.Frame();
			foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>())
				if (!(m is AppState) && !started.Contains(m.GetType().Name)) started.Add(m.GetType().Name);
		}
		Assert.Equal(expected, string.Join(" ", started));
		Assert.IsType<ParentalGateService>(App.parentalGateSvc);
	}

	[Fact]
	public void SettingsLoadForPlatformStoreAndDeriveAppInformation()
	{
		Play.Reset();
		AppSettings.AppInformation info = AppSettings.instance.appInfo;
		Assert.Equal("AppSettings_Android_GooglePlay", AppSettings.assetFullName);
		Assert.Equal("biz.examplecompany.foodgamelite", info.bundleIdentifier);
		Assert.Equal(info.bundleIdentifier, info.appId);
		Assert.Equal("biz.examplecompany.foodgame", info.fullVersionAppId);
		Assert.Equal("market://details?id=biz.examplecompany.foodgame", info.GetFullVersionUri());
		Assert.Equal("1.2.0.0", info.bundleVersion);
		Assert.True(info.trackFullVersion && AppSettings.instance.usingInputMT && !AppSettings.instance.iap.enabled);
		// Without the asset the settings fall back to their default block.
		Host.Reset(null, Directory.CreateTempSubdirectory().FullName);
		Assert.Equal("Strings_Android_Undefined", PrjSettings.GetAssetNameToActivePlatform("Strings"));
	}

	[Fact]
	public void LoadSceneChoosesBannerMainOrGivenIndex()
	{
		Reset();
		App.LoadScene(true);
		App.LoadScene(false);
		App.LoadScene(5);
		// Trace of the five calls: true loads 1, false loads 2, 5 loads 5, and -3 falls back to 1,
		// which also becomes loadingSceneIndex.
		App.LoadScene(-3);
		Assert.Equal(1, App.loadingSceneIndex);
		App.forceLoadBanner = true;
		// With forceLoadBanner set, asking for 4 loads scene 1 but records 4 as loadingSceneIndex
		// and clears the flag. That is the last 1 in the expected list.
		App.LoadScene(4);
		Assert.False(App.forceLoadBanner);
		Assert.Equal(4, App.loadingSceneIndex);
		Assert.Equal(new[] { 1, 2, 5, 1, 1 }, SceneManager.loaded);
	}

	[Fact]
	public void InAppPatchAndDuidPersistAndReset()
	{
		string dir = Reset();
		Assert.Equal(new[] { 0, 1 }, new[] { App.inAppPatch, App.checkDUID });
		App.ApplyInAppPatch();
		App.checkDUID = 0;
		// Reset on the same folder reloads the saved prefs, so the changed values 1 and 0 must
		// come back. ResetInAppPatch must then restore both defaults, checkDUID included.
		Reset(dir);
		Assert.Equal(new[] { 1, 0 }, new[] { App.inAppPatch, App.checkDUID });
		App.ResetInAppPatch();
		Reset(dir);
		Assert.Equal(new[] { 0, 1 }, new[] { App.inAppPatch, App.checkDUID });
	}

	[Fact]
	public void UiViewModeBroadcastsAndShowFlagsFollow()
	{
		Reset();
		var got = new System.Collections.Generic.List<MageAppUIViewMode>();
		Callback<MageAppUIViewMode> listener = m => got.Add(m);
		Messenger.AddListener("MageAppUIViewMode", listener);
		try
		{
			// The first ApplyPlayMakerUIView returns true and turns on isShowUIView. A second call
			// returns false.
			App.uiViewMode = MageAppUIViewMode.DummyView;
			Assert.True(App.isShowDummyView && !App.isShowUIView && App.ApplyPlayMakerUIView());
			Assert.True(App.isShowUIView && !App.ApplyPlayMakerUIView());
			App.ResetPlayMakerUIView();
			App.uiViewMode = MageAppUIViewMode.ParentalGateView | MageAppUIViewMode.BuyFullVersionView;
			Assert.True(App.isShowParentalGate && App.isShowBuyFullVersion && !App.isShowInAppUIView && !App.isShowCrossPromotion);
			App.ResetState();
			Assert.False(App.isShowUIView);
		}
		finally { Messenger.RemoveListener("MageAppUIViewMode", listener); }
		// Exactly two broadcasts, one per assignment: the apply and reset calls in between must
		// not broadcast anything.
		Assert.Equal(new[] { MageAppUIViewMode.DummyView, MageAppUIViewMode.ParentalGateView | MageAppUIViewMode.BuyFullVersionView }, got);
	}

	[Fact]
	public void AspectFollowsScreenAndUiContainerIsFoundOrMadeUnderMainCamera()
	{
		Reset();
		Screen.width = 1024;
		Screen.height = 768;
		// For 1024 by 768 the ratio is 4:3, which maps to aspect index 1.
		App.ResetAspect();
		Assert.Equal(MageAppAspectRatio.Aspect4x3, App.aspect);
		Assert.Equal(1, App.aspectIndex);
		GameObject own = Play.Go(AppConfig.nameUIContainer, Play.Go("rig", Camera.main.gameObject));
		Assert.Same(own, App.uiContainer);
		Object.Destroy(own);
		// The frame lets the queued destroy run, so the next read of uiContainer can no longer
		// find the old object. It has to make one directly under the camera, at z = 10, with
		// AdaptUIContainer, and then return that same object on the next read.
		Host.Frame();
		GameObject ui = App.uiContainer;
		Assert.Same(Camera.main.transform, ui.transform.parent);
		Assert.Equal(new Vector3(0f, 0f, 10f), ui.transform.localPosition);
		Assert.NotNull(ui.GetComponent<AdaptUIContainer>());
		Assert.Same(ui, App.uiContainer);
	}

	[Theory]
	[InlineData(SystemLanguage.German, MageAppUILang.de)]
	[InlineData(SystemLanguage.Japanese, MageAppUILang.en)]
	[InlineData(SystemLanguage.Arabic, MageAppUILang.en)]
	public void DefaultLangIsSystemLanguageWhenSupported(SystemLanguage system, MageAppUILang expected)
	{
		Reset();
		Application.systemLanguage = system;
		// German is offered, so it is used; Japanese and Arabic are not, so both fall back to en.
		// With nothing saved, currentLang equals defaultLang.
		Assert.Equal(expected, App.defaultLang);
		Assert.Equal(expected, App.currentLang);
	}

	[Fact]
	public void SetAppLangSavesLanguageAndNextRunReadsItBack()
	{
		string dir = Reset();
		FsmString text = new FsmString("text"), sound = new FsmString("sound");
		PlayMakerFSM fsm = Play.State(Play.Go("fsm"), new RM_SetAppLang { activeLang = text, activeLangForSound = sound, needLang = "zh_CN" });
		Assert.Equal("FINISHED", fsm.At());
		// With needLang "zh_CN", the text variable gets "en" while the sound variable and the
		// saved FF2/GameLang both get the lower-case "zh_cn".
		Assert.Equal(new[] { "en", "zh_cn", "zh_cn" }, new[] { text.Value, sound.Value, PlayerPrefs.GetString("FF2/GameLang") });
		Assert.Equal(MageAppUILang.zh_CN, App.currentLang);
		Reset(dir);
		// After a reset on the same folder, the saved language is read back as zh_CN.
		Assert.Equal("zh_CN", App.currentLangStr);
	}

	/// <summary>
	/// Builds a root with one child per given name plus the language switcher. The switcher acts on
	/// the next frame.
	/// </summary>
	static GameObject Texts(params string[] langs)
	{
		GameObject root = Play.Go("texts");
		foreach (string l in langs) Play.Go(l, root);
		root.AddComponent<RM_SwitchLangOnObject>();
		return root;
	}

	/// <summary>
	/// Names of the root's active children, in child order, joined by spaces.
	/// </summary>
	static string Shown(GameObject root)
	{
		return string.Join(" ", Enumerable.Range(0, root.transform.childCount).Select(i => root.transform.GetChild(i).gameObject).Where(g => g.activeSelf).Select(g => g.name));
	}

	[Fact]
	public void SwitchLangShowsChildOfCurrentLanguageElseEn()
	{
		Reset();
		App.currentLang = MageAppUILang.ru;
		FsmVariables.GlobalVariables.GetFsmString("FF2/GameLang").Value = "de";
		GameObject byApp = Texts("EN", "RU", "de"), fallback = Texts("EN", "de"), byGlobal = Texts("EN", "RU", "de");
		byGlobal.GetComponent<RM_SwitchLangOnObject>().isTakeFromAppLangVariable = true;
		Host.Frame();
		// The current language is ru and the global variable is de. byApp has RU and shows it;
		// fallback has no RU child and shows EN; byGlobal reads the global variable and shows de.
		// After the frame the switcher is gone from its object.
		Assert.Equal(new[] { "RU", "EN", "de" }, new[] { Shown(byApp), Shown(fallback), Shown(byGlobal) });
		Assert.Null(byApp.GetComponent<RM_SwitchLangOnObject>());
	}

	[Fact]
	public void SexTaggerWritesFoodGenderOfCurrentLanguage()
	{
		Reset();
		App.currentLang = MageAppUILang.de;
		GameObject banana = Play.Go("banana"), apple = Play.Go("apple");
		banana.AddComponent<SexTagger>().thisGameElement = GameElements.Banana;
		SexTagger byName = apple.AddComponent<SexTagger>();
		byName.thisGameElement = GameElements.Apple;
		byName.useOwnerName = true;
		Host.Frame();
		// In German the banana is feminine and the apple masculine. Without useOwnerName the
		// gender goes into the tag; with it, it replaces the object's name.
		Assert.Equal(new[] { "SHE", "HE" }, new[] { banana.tag, apple.name });
		// Without the asset every food takes the default gender.
		Host.Reset(null, Directory.CreateTempSubdirectory().FullName);
		Assert.Equal(Sex.HE, LanguageData.Instance.GetFoodSex("de")[GameElements.Banana]);
	}
}
