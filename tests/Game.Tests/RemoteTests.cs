using System;
using System.Diagnostics;
using System.IO;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;
using ZalteRex.Services.DynamicLinks;

/// <summary>Remote data (A5-A7) against the local RemoteServer, reached through WWW.redirectTo.</summary>
public class RemoteTests : IDisposable
{
	/// <summary>
	/// Set only by Serve; Dispose disposes it when a test started one, so each test's server stops
	/// with that test's instance.
	/// </summary>
	RemoteServer _server;

	RemoteServer Serve(string root = null)
	{
		// The address is read back from BaseUrl rather than built from the port argument.
		_server = new RemoteServer(0, root);
		WWW.redirectTo = _server.BaseUrl;
		return _server;
	}

	/// <summary>Points WWW at a port whose server has stopped.</summary>
	static void Down()
	{
		// The using block disposes the server as soon as its BaseUrl is taken, so later requests
		// go to an address with nothing listening and their WWW ends in an error.
		using (RemoteServer s = new RemoteServer()) WWW.redirectTo = s.BaseUrl;
	}

	static void NoLocalFile()
	{
		if (File.Exists(AppsIdState.defaultLocalUri)) File.Delete(AppsIdState.defaultLocalUri);
		// The path is kept from the first test's data folder, where SaveToFile does not make the folder.
		Directory.CreateDirectory(Path.GetDirectoryName(AppsIdState.defaultLocalUri));
	}

	public void Dispose()
	{
		// Cleared first so a later test that never calls Serve is not redirected to this test's
		// server.
		WWW.redirectTo = null;
		_server?.Dispose();
	}

	/// <summary>Frames (with real time for the HTTP requests) until the condition holds.</summary>
	static void Until(Func<bool> done)
	{
		Stopwatch sw = Stopwatch.StartNew();
		// Real elapsed time, not game time, bounds the wait; the 1 ms sleep gives the HTTP
		// exchange real time between frames.
		while (!done() && sw.Elapsed.TotalSeconds < 30)
		{
			Host.Frame();
			System.Threading.Thread.Sleep(1);
		}
		// Rechecked after the loop so a timeout fails here instead of letting later asserts run on
		// an unfinished request.
		Assert.True(done());
	}

	static AppsIdState RunAppsId()
	{
		GlobalSingletonBehaviour<AppsIdContoller>.Run(false);
		// Read straight after Run, before any frame, so it holds the state the controller started
		// from, not the downloaded one.
		AppsIdState first = AppSettings.instance.dynamicLinks.appsId;
		// The wait ends when no controller object remains, which marks the end of the download,
		// save or fallback.
		Until(() => UnityEngine.Object.FindObjectOfType<AppsIdContoller>() == null);
		return first;
	}

	static FsmInt Global(string name, int value)
	{
		// Returns the variable itself so a test can read what the action under test later writes
		// into it.
		FsmInt v = FsmVariables.GlobalVariables.GetFsmInt(name);
		v.Value = value;
		return v;
	}

	[Fact]
	public void AppsIdControllerSavesTheServedStateAndTheNextRunReadsIt()
	{
		Play.Reset();
		NoLocalFile();
		Serve();
		// The first run starts from dataVersion "1", ends with the served "2" and writes a local
		// file holding two identifiers.
		Assert.Equal("1", RunAppsId().dataVersion);
		Assert.Equal("2", AppSettings.instance.dynamicLinks.appsId.dataVersion);
		Assert.Equal(2, AppsIdState.CreateFromFile(AppsIdState.defaultLocalUri).identifiers.Count);

		Play.Reset();
		DateTime old = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// An old timestamp lets the test see whether the second run rewrites the file; the equal
		// time afterwards shows it did not, while that run still began from the file's version
		// "2".
		File.SetLastWriteTimeUtc(AppsIdState.defaultLocalUri, old);
		Assert.Equal("2", RunAppsId().dataVersion);
		Assert.Equal(old, File.GetLastWriteTimeUtc(AppsIdState.defaultLocalUri));
	}

	[Fact]
	public void AppsIdControllerKeepsTheResourcesCopyWhenTheServerIsDownOrTheBodyIsBad()
	{
		Play.Reset();
		NoLocalFile();
		Down();
		RunAppsId();
		// Confirms the redirect really reaches nothing, so the run above took the failure path.
		Assert.NotNull(new WWW(AppsIdState.defaultRemoteUri).error);

		string root = Path.Combine(Host.dataPath, "www");
		// The served root mirrors the remote path, so this truncated JSON is the body the
		// controller downloads.
		string bad = Path.Combine(root, "u.toolkit-apps.example/services/dynamiclinks/appsidstate-v1.json");
		Directory.CreateDirectory(Path.GetDirectoryName(bad));
		File.WriteAllText(bad, "{ \"dataVersion\": ");
		Play.Reset();
		Serve(root);
		RunAppsId();
		// Neither the unreachable server nor the bad body replaces version "1" or creates a local
		// file.
		Assert.Equal("1", AppSettings.instance.dynamicLinks.appsId.dataVersion);
		Assert.False(File.Exists(AppsIdState.defaultLocalUri));
	}

	[Fact]
	public void RateWindowRemoteControllerStoresTheServedConfig()
	{
		Play.Reset();
		// Starts at 0 so the 3 asserted below can only come from the served config.
		FsmInt need = Global("FF2/RWNeedGamesCounter", 0);
		Serve();
		new GameObject("rate").AddComponent<RZ_RateWindowRemoteController>();
		// The loader object going away marks the end of the remote request.
		Until(() => UnityEngine.Object.FindObjectOfType<RZ_RateLoader>() == null);
		Assert.Equal(1, PlayerPrefs.GetInt("isEnableOpenRateWindow"));
		Assert.Equal("algoritm", PlayerPrefs.GetString("rateWindowMode"));
		Assert.Equal("30", PlayerPrefs.GetString("FF2/discount"));
		Assert.Equal("50", PlayerPrefs.GetString("FF2/discountLevel2"));
		Assert.Equal(3, need.Value);
	}

	[Fact]
	public void RateLoaderRetriesWhileTheServerIsDownThenGivesUp()
	{
		Play.Reset();
		Down();
		new GameObject("rate").AddComponent<RZ_RateWindowRemoteController>();
		Until(() => UnityEngine.Object.FindObjectOfType<RZ_RateLoader>() == null);
		// Game time must cover a 0.2 s start plus four 5 s gaps between retries: 0.2 + 4 * 5 =
		// 20.2.
		Assert.True(Time.time >= 0.2f + 4 * 5f, "four retries, five seconds apart");
		// Giving up stores nothing.
		Assert.False(PlayerPrefs.HasKey("rateWindowMode"));
	}

	[Fact]
	public void JSONParseGivesNullOnTextThatIsNotJson()
	{
		Play.Reset();
		// An HTML error page gives null rather than an exception; valid JSON fills loopCount.
		Assert.Null(RZ_JSONParser.JSONParse("<html>502</html>"));
		Assert.Equal(7, RZ_JSONParser.JSONParse("{\"loopCount\": 7}").loopCount);
	}

	[Fact]
	public void CheckRateWindowModeActivatesOnlyTheStoredModesChild()
	{
		Play.Reset();
		PlayerPrefs.SetString("rateWindowMode", "algoritm");
		GameObject root = Play.Go("modes");
		GameObject algoritm = Play.Go("algoritm", root);
		GameObject dangerous = Play.Go("dangerous", root);
		algoritm.SetActive(false);
		// After one frame only the child whose name equals the stored mode is active: "algoritm"
		// is switched on and its sibling off.
		root.AddComponent<RZ_CheckRateWindowMode>();
		Host.Frame();
		Assert.True(algoritm.activeSelf);
		Assert.False(dangerous.activeSelf);
	}

	[Fact]
	public void CheckRateWindowModePMSendsSafeEventUnlessDangerous()
	{
		Play.Reset();
		PlayerPrefs.SetString("rateWindowMode", "algoritm");
		// Any mode but "dangerous" fires safeEvent; "dangerous" lets the state finish instead.
		Assert.Equal("SAFE", Play.State(Play.Go("a"), new RZ_CheckRateWindowModePM { safeEvent = Play.Ev("SAFE") }, "SAFE").At());
		PlayerPrefs.SetString("rateWindowMode", "dangerous");
		Assert.Equal("FINISHED", Play.State(Play.Go("b"), new RZ_CheckRateWindowModePM { safeEvent = Play.Ev("SAFE") }, "SAFE").At());
	}

	[Fact]
	public void RWAddGameCounterAddsOneOnStart()
	{
		Play.Reset();
		FsmInt games = Global("FF2/RWGamesCounter", 2);
		// Start runs on the first frame and raises the global counter from 2 to 3.
		Play.Go("game").AddComponent<RN_RWAddGameCounter>();
		Host.Frame();
		Assert.Equal(3, games.Value);
	}

	[Fact]
	public void IsBundleInCacheIsLoadedOnlyForACachedVersion()
	{
		Play.Reset();
		Serve();
		// food_pack is cached under a non-zero hash while sounds_pack is cached only under 0,
		// which the check does not count as loaded.
		Host.cachedBundles.Add("http://cdn.example/App/Android/DLC_test/biz.examplecompany.foodgamelite/food_pack#5f2a9c1e7b3d4a60");
		Host.cachedBundles.Add("http://cdn.example/App/Android/DLC_test/biz.examplecompany.foodgamelite/sounds_pack#0");
		RN_IsBundleInCache food = Play.Go("food").AddComponent<RN_IsBundleInCache>();
		RN_IsBundleInCache sounds = Play.Go("sounds").AddComponent<RN_IsBundleInCache>();
		food.bundleName = "food_pack";
		sounds.bundleName = "sounds_pack";
		Until(() => food.done && sounds.done);
		Assert.True(food.loaded);
		Assert.False(sounds.loaded);
		// Offline the manifest fails: the check ends, not loaded.
		WWW.redirectTo = "http://127.0.0.1:9";
		// A fresh component is needed because the earlier ones have already finished their check.
		RN_IsBundleInCache offline = Play.Go("offline").AddComponent<RN_IsBundleInCache>();
		offline.bundleName = "food_pack";
		Until(() => offline.done);
		Assert.False(offline.loaded);
	}
}
