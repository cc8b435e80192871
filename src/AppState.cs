/*
 * A persistent singleton that holds app-wide runtime state. On awake it records first-run and
 * per-version timestamps in local prefs, derives service-disable flags from them and sends a
 * device-info analytics event once. Start then launches service controllers spread over several
 * frames. It also exposes values cached lazily from PlayerPrefs (a check flag, an in-app patch
 * level, the UI language), scene loading with an optional banner detour, cached aspect ratio
 * values, the UI container under the main camera, and a bit-flag UI view mode whose query
 * properties test whole flag combinations.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class AppState : GlobalSingletonBehaviour<AppState>
{
	private AppSettings _appSettings;
	private MgLocalPrefs _localPrefs;

	public bool forceLoadBanner = false;
	
	private GameObject _uiContainer;

#region public property
	[NonSerialized]
	public bool lockWidgets = false;

	private MageAppUIViewMode _uiViewMode;

	[NonSerialized]
	private MageAppUILang _currentLang;

	/// <summary>
	/// -1 means not read yet; the getter then loads the stored value once, defaulting to 1.
	/// </summary>
	[NonSerialized]
	private int _checkDUID = -1;

	public	int	checkDUID
	{
		get {
			if(_checkDUID < 0)
			{
				_checkDUID = PlayerPrefs.GetInt("mg_CheckDUID", 1);
			}
			return _checkDUID;
		}
		// Writes through to PlayerPrefs and saves at once, so the cache and the stored value stay
		// in step.
		set {
			_checkDUID = value;
			PlayerPrefs.SetInt("mg_CheckDUID", _checkDUID);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// -1 means not read yet; ReadInAppPatch stores 0 when no value is saved, so after the first
	/// read this is negative only if a negative patch was applied.
	/// </summary>
	[NonSerialized]
	private int _inAppPatch = -1;

	public	int	inAppPatch
	{
		get {
			if(_inAppPatch < 0)
			{
				ReadInAppPatch();
			}
			return _inAppPatch;
		}
	}

	public	void ApplyInAppPatch(int patch = 1)
	{
		_inAppPatch = patch;
		PlayerPrefs.SetInt("mg_InAppPatch", _inAppPatch);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Rereads the stored value, overwriting whatever is cached.
	/// </summary>
	public void	ReadInAppPatch()
	{
		_inAppPatch = PlayerPrefs.GetInt("mg_InAppPatch", 0);
	}

	/// <summary>
	/// Stores patch 0 and puts checkDUID back to 1, the value its getter returns when nothing is
	/// stored.
	/// </summary>
	public void	ResetInAppPatch()
	{
		ApplyInAppPatch(0);
		checkDUID = 1;
	}

	public MageAppPlatform platform
	{
		get { return MgUnityHelper.platform; }
	}

	public	IParentalGateService		parentalGateSvc {get; private set;}

	[NonSerialized]
	private int _loadingSceneIndex = -1;
#endregion public property
	
	/// <summary>
	/// firstVer and firstRunApp are written only when empty, so they keep the values from the first
	/// run. curVer and firstRunCurVer are rewritten whenever the bundle version changes.
	/// </summary>
	protected override void DoAwake()
	{
		base.DoAwake();
		_appSettings = AppSettings.instance;
		_localPrefs = MgLocalPrefs.instance;
		Debug.Log(MgUnityExtension.AddTime("localPrefs: "));
		string[] localPrefsKeys = _localPrefs.GetKeys();
		foreach(string key in localPrefsKeys)
		{
			Debug.Log(MgUnityExtension.AddTime("key: ") + key + " val: " + _localPrefs[key]);
		}
		DateTimeOffset now = DateTimeOffset.UtcNow;
		string curVer = _appSettings.appInfo.bundleVersion;
		string val = _localPrefs["firstVer"];
		if(string.IsNullOrEmpty(val))
		{
			_localPrefs["firstVer"] = curVer;
		}
		val = _localPrefs["firstRunApp"];
		if(string.IsNullOrEmpty(val))
		{
			// Invariant culture keeps the stored text independent of the device locale.
			_localPrefs["firstRunApp"] = now.ToString("yyyy.MM.dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
		}
		val = _localPrefs["curVer"];
		if(string.IsNullOrEmpty(val) || val != curVer)
		{
			_localPrefs["curVer"] = curVer;
			_localPrefs["firstRunCurVer"] = now.ToString("yyyy.MM.dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
		}

		DateTimeOffset firstRunApp = MgUnityExtension.ToUtcDateTime(_localPrefs["firstRunApp"]);
		// Services stay disabled until sleepTimeOut hours have passed since the first run. For
		// example, with sleepTimeOut 48 and a first run 30 hours ago, 30 < 48 gives true.
		_appSettings.fuzzyRunServices.disableRun = (now - firstRunApp).TotalHours < _appSettings.fuzzyRunServices.sleepTimeOut;
		// TV devices always disable this. testMode lifts only the first-run wait, not the TV
		// check.
		_appSettings.cp.disable = SysUtilsProxy.isTV
									|| (!_appSettings.cp.testMode && _appSettings.fuzzyRunServices.disableRun);

		Application.targetFrameRate = 60;
		Screen.sleepTimeout = _appSettings.ui.sleepTimeout;

		loadingSceneIndex = _appSettings.scene.mainIndex;
		
		// A stored 0 means the event has not been sent. The flag is set before the event is sent,
		// so the event goes out once per local prefs store.
		int ua_di = 0;
		_localPrefs.GetInt("ua_DeviceInfo", ref ua_di);
		if(ua_di == 0)
		{
			_localPrefs.SetInt("ua_DeviceInfo", 1);
			float screenSize = SysUtilsProxy.screenSize;
			// Inverted below 1 so portrait and landscape give the same figure: 1080x1920 gives
			// 0.5625, which becomes 1.78.
			float aspectRatio = (float)Screen.width / Screen.height;
			if(aspectRatio < 1.0f)
			{
				aspectRatio = 1.0f / aspectRatio;
			}
			Dictionary<string, object> trackInfo = new Dictionary<string, object>();
			trackInfo.Add("Platform", MgUnityExtension.ConvertToString(MgUnityHelper.platform));
			trackInfo.Add("ApiLevel", SysUtilsProxy.apiLevel);
			trackInfo.Add("Aspect", aspectRatio.ToString("0.00", CultureInfo.InvariantCulture));
			trackInfo.Add("ScreenSize", screenSize.ToString("0.0", CultureInfo.InvariantCulture));
			UnityEngine.Analytics.Analytics.CustomEvent("DeviceInfo", trackInfo);
		}

		// Persists every prefs change made above in one save.
		_localPrefs.Save(true);
	}
	
	/// <summary>
	/// The service class is registered before instance is read, so the factory hands back a
	/// ParentalGateService. Each yield return null moves the next controller startups to a later
	/// frame.
	/// </summary>
	private IEnumerator Start()
	{
		MgSvcFactory<IParentalGateService>.RegisterClass<ParentalGateService>();
		parentalGateSvc = MgSvcFactory<IParentalGateService>.instance;

		GlobalSingletonBehaviour<AppDomainController>.Run(false);

		GlobalSingletonBehaviour<ZalteRex.Services.DynamicLinks.AppsIdContoller>.Run(false);
				
		yield return null;

		if(_appSettings.pns.enabled)
		{
			GlobalSingletonBehaviour<ZalteRex.Services.Push.OneSignalPushController>.Run(false);
		}
		
		yield return null;

		// Apps whose type is not Full start either the IAP controller or the GFV controller,
		// depending on iap.enabled. One frame later they start the FVT switch controller, but only
		// when trackFullVersion is set.
		if(AppSettings.instance.appInfo.activeAppType != MageAppType.Full)
		{
			if(AppSettings.instance.iap.enabled)
			{
				GlobalSingletonBehaviour<IAPProxyController>.Run(false);
			}
			else
			{
				GlobalSingletonBehaviour<GFVController>.Run(false);
			}
			yield return null;

			if(AppSettings.instance.appInfo.trackFullVersion)
			{
				GlobalSingletonBehaviour<FVTSwitchAppController>.Run(false);
			}
		}

		InitInputMT();
		
		yield return null;

		yield return null;

		// Started last, after two more empty frames.
		GlobalSingletonBehaviour<CPStateController>.Run(false);
	}
	
	/// <summary>
	/// Saves prefs before base teardown; the null check covers a destroy where _localPrefs was
	/// never assigned.
	/// </summary>
	protected override void DoDestroy()
	{
		if(_localPrefs != null)
		{
			_localPrefs.Save(true);
		}
		base.DoDestroy();
	}

	public int loadingSceneIndex
	{
		get {
			return _loadingSceneIndex;
		}
		
		private set {
			_loadingSceneIndex = value;
		}
	}

	/// <summary>
	/// Chooses only between the banner and main scenes and leaves loadingSceneIndex unchanged.
	/// </summary>
	public void LoadScene(bool loadBanner)
	{
		if(loadBanner)
		{
			forceLoadBanner = false;
			UnityEngine.SceneManagement.SceneManager.LoadScene(_appSettings.scene.bannerIndex);
			return;
		}
		UnityEngine.SceneManagement.SceneManager.LoadScene(_appSettings.scene.mainIndex);
	}
	
	/// <summary>
	/// A negative index is replaced with 1. If forceLoadBanner is set, the banner scene loads
	/// instead and the flag is cleared, while loadingSceneIndex keeps the requested index.
	/// </summary>
	public void LoadScene(int sceneIndex)
	{
		loadingSceneIndex = sceneIndex;
		if(_loadingSceneIndex < 0)
		{
			loadingSceneIndex = 1;
		}
		if(forceLoadBanner)
		{
			forceLoadBanner = false;
			UnityEngine.SceneManagement.SceneManager.LoadScene(_appSettings.scene.bannerIndex);
			return;
		}
		UnityEngine.SceneManagement.SceneManager.LoadScene(_loadingSceneIndex);
	}

	private void InitInputMT()
	{
		if(AppSettings.instance.usingInputMT)
		{
			Input.multiTouchEnabled = true;
			InputMT mtk = InputMT.Instance;
		}
	}

	/// <summary>
	/// Puts the scene index back to main, unlocks widgets, clears every view flag without a
	/// broadcast, and resets touch, aspect and input state.
	/// </summary>
	public void	ResetState()
	{
		_loadingSceneIndex = _appSettings.scene.mainIndex;
		lockWidgets = false;
		_uiViewMode = MageAppUIViewMode.None;
		ButtonWidget.ResetTouchInProcess();
		ResetAspect();
		InitInputMT();
	}

	/// <summary>
	/// AspectOthers and -1 mean "not computed", so an actual AspectOthers result is recomputed on
	/// every read.
	/// </summary>
	[NonSerialized] private MageAppAspectRatio _aspect = MageAppAspectRatio.AspectOthers;
	[NonSerialized] private int _aspectIndex = -1;
	/// <summary>
	/// Clears both local caches and the cache held in MgCommonUtils, so the next read measures
	/// again.
	/// </summary>
	public	void	ResetAspect()
	{
		_aspect = MageAppAspectRatio.AspectOthers;
		_aspectIndex = -1;
		MgCommonUtils.ResetAspect();
	}
	public	MageAppAspectRatio	aspect
	{
		get
		{
			if(_aspect == MageAppAspectRatio.AspectOthers)
			{
				_aspect = MgCommonUtils.GetAspectRatio();
			}
			return _aspect;
		}
	}
	public	int	aspectIndex
	{
		get
		{
			if(_aspectIndex < 0)
			{
				_aspectIndex = MgCommonUtils.GetAspectRatioToIndex();
			}
			return _aspectIndex;
		}
	}

	[NonSerialized] public	bool	forceCreateUIContainer = true;
	[NonSerialized] public	Vector3	uiContainerLocalPos = new Vector3(0f, 0f, 10f);
	/// <summary>
	/// The Unity null test also catches a destroyed container, for example after a scene change, so
	/// the getter searches again under Camera.main, which must exist. If none is found and
	/// forceCreateUIContainer is false, it returns null.
	/// </summary>
	public	GameObject uiContainer
	{
		get
		{
			if(!_uiContainer)
			{
				_uiContainer = MgUnityExtension.FindChild(Camera.main.gameObject, AppConfig.nameUIContainer);
				if(!_uiContainer && forceCreateUIContainer)
				{
					_uiContainer = new GameObject(AppConfig.nameUIContainer);
					_uiContainer.transform.parent = Camera.main.transform;
					_uiContainer.transform.localPosition = uiContainerLocalPos;
					_uiContainer.transform.localScale = Vector3.one;
					_uiContainer.AddComponent<AdaptUIContainer>();
				}
			}
			return _uiContainer;
		}
	}

	[Obsolete("use property uiContainer")]
	public	GameObject UIContainer
	{
		get { return uiContainer; }
	}

	public MageAppUIViewMode uiViewMode {
		get { return _uiViewMode; }
		// Broadcasts only on an actual change, and only when the event already has an entry in
		// Messenger.eventTable.
		set {
			if(_uiViewMode != value)
			{
				_uiViewMode = value;
				if(Messenger.eventTable.ContainsKey("MageAppUIViewMode"))
				{
					Messenger.Broadcast("MageAppUIViewMode", _uiViewMode);
				}
			}
		}
	}

	[Obsolete("use property uiViewMode")]
	public MageAppUIViewMode UIViewMode {
		get { return _uiViewMode; }
		set { uiViewMode = value; }
	}

	/// <summary>
	/// When the DummyView bit is set, the result is true only if other bits are set too. DummyView
	/// alone gives false, DummyView|FadingView gives true. Any other non-None mode gives true.
	/// </summary>
	public bool isShowUIView {
		get
		{
			if((_uiViewMode & MageAppUIViewMode.DummyView) == MageAppUIViewMode.DummyView)
			{	// only show dummy view
				return _uiViewMode != MageAppUIViewMode.DummyView;
			}
			return _uiViewMode != MageAppUIViewMode.None;
		}
	}

	[Obsolete("use property isShowUIView")]
	public bool IsShowUIView {
		get { return isShowUIView; }
	}

	public bool isShowParentalGate {
		get { return (_uiViewMode & MageAppUIViewMode.ParentalGateView) == MageAppUIViewMode.ParentalGateView; }
	}

	[Obsolete("use property isShowParentalGate")]
	public bool IsShowParentalGate {
		get { return isShowParentalGate; }
	}

	public bool isShowCrossPromotion {
		get { return (_uiViewMode & MageAppUIViewMode.CrossPromotionView) == MageAppUIViewMode.CrossPromotionView; }
	}

	[Obsolete("use property isShowCrossPromotion")]
	public bool IsShowCrossPromotion {
		get { return isShowCrossPromotion; }
	}

	/// <summary>
	/// The flag tested comes from the iap settings rather than a fixed enum value.
	/// </summary>
	public bool isShowBuyFullVersion {
		get { return (_uiViewMode & AppSettings.instance.iap.getFullVersionViewMode) == AppSettings.instance.iap.getFullVersionViewMode; }
	}

	[Obsolete("use property isShowBuyFullVersion")]
	public bool IsShowBuyFullVersion {
		get { return isShowBuyFullVersion; }
	}

	public bool isShowInAppUIView {
		get {
			return ((_uiViewMode & MageAppUIViewMode.InAppView) == MageAppUIViewMode.InAppView)
				   || ((_uiViewMode & MageAppUIViewMode.InAppActionView) == MageAppUIViewMode.InAppActionView)
				   || ((_uiViewMode & MageAppUIViewMode.InfoWithInAppView) == MageAppUIViewMode.InfoWithInAppView);
		}
	}

	[Obsolete("use property isShowInAppUIView")]
	public bool IsShowInAppUIView {
		get { return isShowInAppUIView; }
	}

	public bool isShowDummyView {
		get { return (_uiViewMode & MageAppUIViewMode.DummyView) == MageAppUIViewMode.DummyView; }
	}

	[Obsolete("use property isShowDummyView")]
	public bool IsShowDummyView {
		get { return isShowDummyView; }
	}

	public bool isShowFadingView {
		get { return (_uiViewMode & MageAppUIViewMode.FadingView) == MageAppUIViewMode.FadingView; }
	}

	[Obsolete("use property isShowFadingView")]
	public bool IsShowFadingView {
		get { return (_uiViewMode & MageAppUIViewMode.FadingView) == MageAppUIViewMode.FadingView; }
	}

	/// <summary>
	/// Adds the PlayMaker flag only when no other view is showing. It writes the field directly, so
	/// unlike the uiViewMode setter it sends no broadcast.
	/// </summary>
	public bool ApplyPlayMakerUIView()
	{
		if(isShowUIView)
		{
			return false;
		}
		_uiViewMode |= MageAppUIViewMode.PlayMakerView;
		return true;
	}
	/// <summary>
	/// Clears only the PlayMaker bit and keeps the rest, again without a broadcast.
	/// </summary>
	public	void	ResetPlayMakerUIView()
	{
		_uiViewMode &= ~MageAppUIViewMode.PlayMakerView;
	}

	/// <summary>
	/// In multi-language mode, an unmapped system language is first swapped for the configured
	/// default (or en), and the result is then checked against supportedLang. If it is unsupported,
	/// the default or en is returned even when en itself is unsupported. In single-language mode
	/// the fallback is zh_CN.
	/// </summary>
	public	MageAppUILang defaultLang {
		get {
			if(_appSettings.ui.isMultiLang)
			{
				MageAppUILang sysLang = MgUnityExtension.ToMageAppUILang(Application.systemLanguage);
				if(sysLang == MageAppUILang.None)
				{
					sysLang = (_appSettings.ui.defaultLang != MageAppUILang.None) ? _appSettings.ui.defaultLang : MageAppUILang.en;
				}
				Dictionary<MageAppUILang, bool> lang = _appSettings.ui.supportedLang;
				bool isSupported = lang.ContainsKey(sysLang) && lang[sysLang];
				if(isSupported)
				{
					return sysLang;
				}
				sysLang = (_appSettings.ui.defaultLang != MageAppUILang.None) ? _appSettings.ui.defaultLang : MageAppUILang.en;
				return sysLang;
			}
			MageAppUILang res = _appSettings.ui.defaultLang;
			return (res != MageAppUILang.None) ? res : MageAppUILang.zh_CN;
		}
	}

	[Obsolete("use property DefaultLang")]
	public	MageAppUILang DefaultLang {
		get { return defaultLang; }
	}

	/// <summary>
	/// Resolved once per run. In multi-language mode the stored name is used only if Enum.IsDefined
	/// matches it exactly, with case counting; otherwise defaultLang is used.
	/// </summary>
	public	MageAppUILang currentLang {
		get {
			if(_currentLang == MageAppUILang.None)
			{
				MageAppUILang defLang = defaultLang;
				if(_appSettings.ui.isMultiLang)
				{
					string strLang = PlayerPrefs.GetString("MageAppUIViewEvent.LangUI", MgUnityExtension.ConvertToString(defLang));
					bool isEnum = Enum.IsDefined(typeof(MageAppUILang), strLang);
					_currentLang = isEnum ? MgUnityExtension.ConverToEnum<MageAppUILang>(strLang) : defLang;
				}
				else
				{
					_currentLang = defLang;
				}
			}
			return _currentLang;
		}
		// None is rejected with an error. The broadcast goes out even when the value is unchanged,
		// but PlayerPrefs is written only on a change.
		set {
			if(value == MageAppUILang.None)
			{
				Debug.LogError(MgUnityExtension.AddTime("CurrentLang: attempt set ") + value);
				return;
			}
			MageAppUILang oldLang = _currentLang;
			_currentLang = value;
			if(Messenger.eventTable.ContainsKey("MageAppUIViewEvent.LangUI"))
			{
				Messenger.Broadcast("MageAppUIViewEvent.LangUI", _currentLang);
			}
			if(_currentLang != oldLang)
			{
				PlayerPrefs.SetString("MageAppUIViewEvent.LangUI", MgUnityExtension.ConvertToString(_currentLang));
				PlayerPrefs.Save();
			}
		}
	}

	[Obsolete("use property currentLang")]
	public	MageAppUILang CurrentLang {
		get { return currentLang; }
		set { currentLang = value; }
	}

	public	string currentLangStr {
		get { return MgUnityExtension.ConvertToString(currentLang); }
		// Enum.Parse ignores case here, also accepts numeric strings, and throws on names it does
		// not know.
		set { currentLang = (MageAppUILang)Enum.Parse(typeof(MageAppUILang), value, true); }
	}
}
