/*
 * Holds an application's configuration as one Unity ScriptableObject asset edited through
 * FullInspector, with nested serializable groups for app identity, scenes, push notifications, app
 * links, downloadable content, cross-promotion, in-app purchases, UI and effects. Code reaches it
 * through the static instance property, which loads the asset for the active platform from
 * Resources once and then keeps returning the same object. Much of the identity data is stored in
 * dictionaries keyed by MageAppType. The activeAppType of appInfo picks which entry each per-type
 * property reads and writes, so that one value decides the product name, version, bundle id, keys
 * and push settings seen everywhere. Several getters cache a derived string on first read, and
 * only some setters clear those caches.
 */
using ZalteRex.Services.DynamicLinks;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Settings asset serialized with FullInspector's FullSerializer. Public members with
/// ShowInInspector, InspectorOrder and InspectorCategory lay out the editor view. Private fields
/// marked InspectorHidePrimary hold the data behind the shown properties, so the inspector edits go
/// through the property accessors.
/// </summary>
public class AppSettings : FullInspector.BaseScriptableObject<FullInspector.FullSerializerSerializer>
{
    /// <summary>
    /// The loaded asset shared by every caller of instance; it stays null until a load succeeds or
    /// the fallback in instance fills it.
    /// </summary>
    private static AppSettings _instance;

    private const string appConfigFolderPath = "Assets/AppConfig/";
    private const string assetName = "AppSettings";
    private const string subPath = "Settings/";
    /// <summary>
    /// Anchored pattern of digits and dots only, so "2.3.1" matches while "2.3b" or "v2" do not;
    /// GetVersion uses it as a gate before parsing.
    /// </summary>
    private const string bundleVersionPattern = @"^([\d\.]+)$";

    /// <summary>
    /// Cache for usingInputMT, filled on its first read.
    /// </summary>
    private PrjSettings.PrjPlatformSettings _prjActivePlatformSettings;
    private static string assetNameSuffix
    {
        get { return PrjSettings.GetAssetNameToActivePlatform(string.Empty); }
    }

    /// <summary>
    /// Resolved on each read through PrjSettings, so the name follows whatever platform is active
    /// at that moment; instance combines it with the Settings/ subfolder and the .asset extension
    /// to find the asset.
    /// </summary>
    public static string assetFullName
    {
        get { return PrjSettings.GetAssetNameToActivePlatform(assetName); }
    }

    /// <summary>
    /// Loads the asset lazily on first access. If the loader throws, a fresh instance holding only
    /// field defaults is created and cached, so later reads return that instance instead of
    /// retrying. If the loader returns null without throwing, _instance stays null and the next
    /// access tries the load again.
    /// </summary>
    public static AppSettings instance
    {
        get
        {
            try {
                if (_instance == null) {
                    _instance = MgUnityHelper.CreateFromResources<AppSettings>(subPath, assetFullName, ".asset");
                }
            } catch {
                _instance = ScriptableObject.CreateInstance<AppSettings>();
            }
            return _instance;
        }
    }

    /// <summary>
    ///  Параметры Application
    /// </summary> 
    [FullInspector.InspectorCategory("App Info")]
    [FullInspector.InspectorHeader("Параметры Application")]
    [FullInspector.InspectorOrder(1)]
    [FullInspector.InspectorMargin(16)]
    [FullInspector.ShowInInspector]
    public AppInformation appInfo;
    /// <summary>
    /// для поддержки проектов без мультитач
    /// </summary>

    [FullInspector.InspectorCategory("App Info")]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorHeader("Multi Touch")]
    [FullInspector.InspectorTooltip("для поддержки проектов без мультитач")]
    [FullInspector.InspectorDivider]
    [FullInspector.InspectorOrder(48)]
    [FullInspector.InspectorMargin(12)]
    public bool usingInputMT
    {
        // The platform settings object is fetched from PrjSettings only once and kept in
        // _prjActivePlatformSettings, so a platform switch after the first read is not seen here;
        // the property has no setter and cannot be stored in the asset.
        get {
            if (_prjActivePlatformSettings == null) {
                _prjActivePlatformSettings = PrjSettings.instance.activePlatformSettings;
            }
            return _prjActivePlatformSettings.usingInputMT;
        }
    }


    /// <summary>
    /// Not stored in the asset; every read asks MgUnityHelper for the current runtime platform.
    /// </summary>
    [FullInspector.InspectorCategory("App Info")]
    [FullInspector.InspectorHeader("Active Runtime Platform")]
    [FullInspector.InspectorMargin(12)]
    [FullInspector.InspectorDivider]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorOrder(49)]
    [FullInspector.NotSerialized]
    [FullInspector.InspectorCategory("Services")]
    public MageAppPlatform activePlatform
    {
        get { return MgUnityHelper.platform; }
    }


    /// <summary>
    /// Параметры конфигурации сцен
    /// </summary>
    [FullInspector.InspectorCategory("Scene")]
    [FullInspector.InspectorHeader("Конфигурация сцен")]
    [FullInspector.InspectorDivider]
    [FullInspector.InspectorTooltip("Параметры конфигурации сцен")]
    [FullInspector.InspectorOrder(50)]
    [FullInspector.InspectorMargin(20)]
    [FullInspector.ShowInInspector]
    public SceneSettings scene;

    /// <summary>
    /// Capitalized aliases such as Scene, DLC, CP, IAP, UI and Effect only return the matching
    /// lowercase field and are hidden from the inspector; use the field in new code.
    /// </summary>
    [Obsolete("use field: scene")]
    [FullInspector.InspectorHidePrimary]
    public SceneSettings Scene {
        get { return scene; }
    }

    /// <summary>
    /// Selects the push settings for the app type active in appInfo. appInfo and _pnsList must both
    /// be set, and the map must hold that type, because the dictionary indexer throws
    /// KeyNotFoundException instead of returning a default.
    /// </summary>
    public PNSSettings pns
    {
        get { return _pnsList[appInfo.activeAppType]; }
    }

    /// <summary>
    /// Stored push settings per app type; pnsList exposes the same map with a private setter, so
    /// outside code can edit entries but not replace the map.
    /// </summary>
    [FullInspector.InspectorHidePrimary]
    [SerializeField]
    private Dictionary<MageAppType, PNSSettings> _pnsList;
    [FullInspector.InspectorMargin(20)]
    [FullInspector.InspectorOrder(10.3)]
    [FullInspector.InspectorCategory("Services")]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorHeader("Push Notification Service")]
    [FullInspector.InspectorName("PNSList")]
    public Dictionary<MageAppType, PNSSettings> pnsList
    {
        get { return _pnsList; }
        private set { _pnsList = value; }
    }

    /// <summary>
    /// Stored app link settings grouped under string keys, exposed through appDomain with a private
    /// setter.
    /// </summary>
    [SerializeField]
    [FullInspector.InspectorHidePrimary]
    private Dictionary<string, AppDomainSettings> _appDomains;
    [FullInspector.InspectorMargin(20)]
    [FullInspector.InspectorOrder(10.1)]
    [FullInspector.InspectorCategory("Services")]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorHeader("AppLinks - ссылки для перекрестного продвижения")]
    public Dictionary<string, AppDomainSettings> appDomain
    {
        get { return _appDomains; }
        private set { _appDomains = value; }
    }

    /// <summary>
    /// Downloadable content(DLC)
    /// </summary>
    [FullInspector.InspectorCategory("Services")]
    [FullInspector.InspectorHeader("Downloadable content(DLC)")]
    [FullInspector.InspectorMargin(20)]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorName("DLC")]
    [FullInspector.InspectorOrder(10)]
    public DLCSettings dlc;

    [Obsolete("use field: dlc")]
    [FullInspector.InspectorHidePrimary]
    public DLCSettings DLC {
        get { return dlc; }
    }

    /// <summary>
    /// Cross-promotion service(CP)
    /// </summary>
    [FullInspector.InspectorCategory("Services")]
    [FullInspector.InspectorHeader("Cross-promotion service (CP)")]
    [FullInspector.InspectorMargin(20)]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorName("CP")]
    [FullInspector.InspectorOrder(20.1)]
    public CPSettings cp;

    [Obsolete("use field: cp")]
    [FullInspector.InspectorHidePrimary]
    public CPSettings CP {
        get { return cp; }
    }

    /// <summary>
    /// Флаг, обновлять статус сервисов DynamicLinks при выходе из фона
    /// </summary>
    [FullInspector.InspectorCategory("Services")]
    [FullInspector.InspectorTooltip("При выходе из фона обновлять статус AppLinks")]
    [FullInspector.InspectorOrder(10.11)]
    [FullInspector.ShowInInspector]
    public bool refreshAppLinksWhenOnPause = true;

    /// <summary>
    /// Dynamic links settings; its only member is runtime-only, so nothing in this group is saved
    /// in the asset.
    /// </summary>
    [FullInspector.InspectorOrder(21.1)]
    [FullInspector.InspectorMargin(20)]
    [FullInspector.InspectorHeader("DynamicLinks Settings ")]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorName("Dynamic Links")]
    [FullInspector.InspectorCategory("Services")]
    public DynamicLinksSettings dynamicLinks;

    /// <summary>
    /// Timing for services with fuzzy start logic; see FuzzyRunServicesSettings.
    /// </summary>
    [FullInspector.InspectorMargin(20)]
    [FullInspector.InspectorHeader("Fuzzy logic")]
    [FullInspector.InspectorOrder(21.2)]
    [FullInspector.InspectorCategory("Services")]
    [FullInspector.ShowInInspector]
    public FuzzyRunServicesSettings fuzzyRunServices;


    [FullInspector.InspectorCategory("Services")]
    [FullInspector.InspectorHeader("IAP: in-app purchases")]
    [FullInspector.InspectorMargin(20)]
    [FullInspector.InspectorName("IAP")]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorOrder(10.2)]
    public IAPSettings iap;


    [FullInspector.InspectorHidePrimary]
    [Obsolete("use field: iap")]
    public IAPSettings IAP {
        get { return iap; }
    }

    /// <summary>
    /// Параметры UI: язык, UIText, UITextures, UISounds
    /// </summary>
    [FullInspector.InspectorCategory("UI")]
    [FullInspector.InspectorHeader("Параметры UI: язык, Resources, UIView")]
    [FullInspector.InspectorMargin(20)]
    [FullInspector.InspectorName("UI")]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorOrder(30)]
    public UISettings ui;

    [FullInspector.InspectorHidePrimary]
    [Obsolete("use field: ui")]
    public UISettings UI {
        get { return ui; }
    }

    /// <summary>
    /// Параметры настройки эффектов: fading
    /// </summary>
    [FullInspector.InspectorCategory("UI")]
    [FullInspector.InspectorMargin(20)]
    [FullInspector.InspectorHeader("Параметры Effects: fading")]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorOrder(30.1)]
    public EffectSettings effect;

    [FullInspector.InspectorHidePrimary]
    [Obsolete("use field: effect")]
    public EffectSettings Effect {
        get { return effect; }
    }
    /// <summary>
    /// Identity of the built app. Most values live in dictionaries keyed by MageAppType, and each
    /// per-type property reads or writes only the entry for _activeAppType. Some of these maps are
    /// created on demand, while others must already come from deserialization before they are read.
    /// </summary>
    [Serializable]
    public class AppInformation
    {
        /// <summary>
        /// Defaults to Full, so an asset without a stored type reads the Full entries of every
        /// per-type map.
        /// </summary>
        [FullInspector.InspectorHidePrimary, SerializeField]
        [FullInspector.InspectorOrder(1.2)]
        private MageAppType _activeAppType = MageAppType.Full;

        [FullInspector.InspectorHidePrimary, SerializeField]
        [FullInspector.InspectorOrder(1.1)]
        private Dictionary<MageAppType, string> _productNames;
        
        [FullInspector.ShowInInspector]
        [FullInspector.InspectorOrder(1.1)]
        public string companyName
        {
            // A fixed string that is not stored per type and has no setter.
            get { return "IXLEVAN LIMITED"; }
        }

        [FullInspector.ShowInInspector]
        [FullInspector.InspectorOrder(1.11)]
        public string productName
        {
            // Creates the map on demand so a new asset can be read. SafeGet is given a fixed
            // fallback name for use when the active type has no entry.
            get {
                if (_productNames == null) {
                    _productNames = new Dictionary<MageAppType, string>();
                }
                return _productNames.SafeGet(_activeAppType, "dummy");
            }
            // Writes only the active type's entry; the names stored for other types stay
            // unchanged.
            set {
                if (_productNames == null) {
                    _productNames = new Dictionary<MageAppType, string>();
                }
                _productNames.SafeSet(_activeAppType, value);
            }
        }
        
        [FullInspector.ShowInInspector]
        [FullInspector.InspectorOrder(1.21)]              
        [FullInspector.InspectorMargin(12)]       
        public MageAppType activeAppType
        {
            get { return _activeAppType; }
            // Private, so code outside this class cannot switch the type. It changes only the
            // stored value and leaves the cached _activeAppTypeStr as it was.
            private set
            {
                _activeAppType = value;
            }
        }

        [FullInspector.InspectorHidePrimary, SerializeField]
        [FullInspector.InspectorOrder(1.3)]
        private Dictionary<MageAppType, string> _bundleVersions;

        /// <summary>
        /// Cache for activeAppTypeStr; nothing clears it when the active type changes.
        /// </summary>
        string _activeAppTypeStr;

        private System.Version GetVersion(string ver)
        {
            var retVer = new System.Version(1, 0, 0, 1);
            string pattern = bundleVersionPattern;
            if (Regex.IsMatch(ver, pattern)) {
                var match = Regex.Match(ver, pattern);
                try {
                    // Group 0 is the whole match, which is the whole input because the pattern is
                    // anchored at both ends.
                    var regVersion = new System.Version(match.Groups[0].Value);
                    // System.Version reports absent Build and Revision as -1, so these clamps turn
                    // missing parts into 0; Major and Minor are always present after a successful
                    // parse.
                    int major = regVersion.Major < 0 ? 1 : regVersion.Major;
                    int minor = regVersion.Minor < 0 ? 0 : regVersion.Minor;
                    int build = regVersion.Build < 0 ? 0 : regVersion.Build;
                    int revision = regVersion.Revision < 0 ? 0 : regVersion.Revision;
                    retVer = new System.Version(major, minor, build, revision);
                } catch {

                }
            }
            return retVer;
        }

        private int GetBundleCode(System.Version version)
        {
            return 1000 * (1000 * version.Major + 100 * version.Minor + version.Build) + version.Revision;
        }

        [FullInspector.ShowInInspector]
        [FullInspector.InspectorOrder(1.31)]
        public string bundleVersion
        {
            get {
                if (_bundleVersions == null) {
                    _bundleVersions = new Dictionary<MageAppType, string>();
                }
                return _bundleVersions.SafeGet(_activeAppType, "1.0.0.0");
            }
            private set {
                if (_bundleVersions == null) {
                    _bundleVersions = new Dictionary<MageAppType, string>();
                }
                _bundleVersions.SafeSet(_activeAppType, value);
            }
        }

        /// <summary>
        /// Stores newVersion as given for the active app type only, through the private setter,
        /// without normalizing it through GetVersion.
        /// </summary>
        public void UpdateBuildVersion(string newVersion, bool updatePlayerSetings = true)
        {
            bundleVersion = newVersion;
        }

        /// <summary>
        /// Defaults to true when the asset has no stored value.
        /// </summary>
        [FullInspector.InspectorHidePrimary, SerializeField]
        [FullInspector.InspectorOrder(2.1)]
        private bool _prerenderedIcon = true;

        [FullInspector.ShowInInspector]
        [FullInspector.InspectorOrder(2.11)]
        [FullInspector.InspectorMargin(12)]
        [FullInspector.InspectorDivider]
        public bool prerenderedIcon
        {
            get { return _prerenderedIcon; }
            private set { _prerenderedIcon = value; }
        }

        [FullInspector.InspectorOrder(2.2)]
        [FullInspector.InspectorHidePrimary, SerializeField]
        private MageAppCategory _productCategory;

        [FullInspector.InspectorOrder(2.21)]
        [FullInspector.ShowInInspector]
        public MageAppCategory productCategory
        {
            get {
                return _productCategory;
            }
            private set {
                _productCategory = value;
            }
        }

        /// <summary>
        /// Per-type last segment of the bundle identifier. The fullVersion and liteVersion getters,
        /// GetShortBundleId and IsCurrentAppProduct rebuild it with __InitShortBundlesId when it is
        /// null; shortBundleId and bundleIdentifier do not.
        /// </summary>
        [FullInspector.InspectorHidePrimary]
        [FullInspector.InspectorOrder(2.3), SerializeField]
        private Dictionary<MageAppType, string> _shortBundleIds;

        /// <summary>
        /// Replaces the whole map with one entry each for Full, FullOfLite and Lite, each a fixed
        /// text followed by the type's ConvertToString form. Callers run it only when the map is
        /// null, so serialized values are not overwritten.
        /// </summary>
        private void __InitShortBundlesId()
        {
            _shortBundleIds =
              new Dictionary<MageAppType, string>
              {
                    { MageAppType.Full, "dummy" + MageAppType.Full.ConvertToString() },
                    { MageAppType.FullOfLite, "dummy" + MageAppType.FullOfLite.ConvertToString() },
                    { MageAppType.Lite, "dummy" + MageAppType.Lite.ConvertToString() }
              };
        }

        [FullInspector.InspectorOrder(2.31), FullInspector.InspectorDivider]
        [FullInspector.InspectorMargin(8)]
        [FullInspector.ShowInInspector]
        public string shortBundleId
        {
            // Indexes directly with no null check or fallback, so the map must already hold the
            // active type.
            get { return _shortBundleIds[_activeAppType]; }
            private set
            {
                _shortBundleIds[_activeAppType] = value;
            }
        }

        /// <summary>
        /// Per-type leading part of the bundle identifier. It is never created on demand, so every
        /// reader below needs it deserialized with the requested type present.
        /// </summary>
        [FullInspector.InspectorHidePrimary]
        [FullInspector.InspectorOrder(2.35), SerializeField]
        private Dictionary<MageAppType, string> _prefixBundleId;

        [FullInspector.InspectorOrder(2.36)]
        [FullInspector.ShowInInspector]
        public string prefixBundleId
        {
            get { return _prefixBundleId[activeAppType]; }
            private set
            {
                _prefixBundleId[activeAppType] = value;
            }
        }

        public string GetPrefixBundleId(MageAppType appType)
        {
            return _prefixBundleId[appType];

        }

        /// <summary>
        /// Same value as prefixBundleId, lowered with the invariant culture so the result does not
        /// depend on the device locale.
        /// </summary>
        public string GetLowerInvariantPrefixBundleId()
        {
            return _prefixBundleId[activeAppType].ToLowerInvariant();

        }

        [FullInspector.InspectorOrder(2.4)]
        [FullInspector.NotSerialized]
        [FullInspector.InspectorTooltip("!C BundleIdentifier = prefixBundleId + shortBundleId")]
        [FullInspector.InspectorHeader("Application Bundle Identifier:")]
        [FullInspector.InspectorIndent]
        [FullInspector.InspectorMargin(12)]
        [FullInspector.InspectorDivider]
        [FullInspector.ShowInInspector]
        public string bundleIdentifier
        {
            // Joins the prefix and short id with a dot, and uses a wildcard when the short id is
            // null or empty. For example, prefix "p" with short "s" gives "p.s", and short ""
            // gives "p.*".
            get {
                var result = shortBundleId;
                result = string.IsNullOrEmpty(result) ? prefixBundleId + ".*" : prefixBundleId + "." + result;
                return result;
            }
        }
        /// <summary>
        /// Same joining rule for any app type. A null short-id map gives the wildcard form, and
        /// string.Empty is passed as the SafeGet fallback so that a missing type also leads to it.
        /// The prefix map is still required.
        /// </summary>
        public string GetBundleIdentifier(MageAppType appType)
        {
            if (_shortBundleIds == null) {
                return GetPrefixBundleId(appType) + ".*";
            }
            var result = _shortBundleIds.SafeGet(appType, string.Empty);
            return string.IsNullOrEmpty(result) ? GetPrefixBundleId(appType) + ".*" : GetPrefixBundleId(appType) + "." + result;
        }

        [FullInspector.InspectorTooltip("App ID приложения используется при поиске в AppStore, etc.")]
        [FullInspector.InspectorIndent]
        [FullInspector.ShowInInspector]
        [FullInspector.InspectorDivider]
        [FullInspector.InspectorMargin(12)]
        [FullInspector.InspectorHeader("Application ID:")]
        [FullInspector.InspectorOrder(3.11)]
        public string appId
        {
            // Always the active bundle identifier; the empty setter discards any assigned value,
            // so the inspector cannot store a different id.
            get {
                return bundleIdentifier;
            }
            private set { }
        }

        /// <summary>
        /// Identical to appId, so the URL scheme follows the active bundle identifier.
        /// </summary>
        public string appUrlScheme
        {
            get { return appId; }
        }

        public string activeAppTypeStr
        {
            // Computed from _activeAppType on first read and then reused.
            get {
                if (_activeAppTypeStr == null) {
                    _activeAppTypeStr = _activeAppType.ConvertToString();
                }
                return _activeAppTypeStr;
            }
        }

        [FullInspector.InspectorOrder(3.16)]
        [FullInspector.InspectorMargin(12)]
        [FullInspector.InspectorIndent]
        [FullInspector.InspectorDivider]
        [FullInspector.InspectorName("Using Lite-Full Model")]
        [FullInspector.ShowInInspector]
        public bool usingLiteFullModel
        {
            get {
                return _usingLiteFullModel;
            }
            private set {
                _usingLiteFullModel = value;
            }
        }

        /// <summary>
        /// Shown only while usingLiteFullModel is on.
        /// </summary>
        [FullInspector.InspectorHeader("Отслеживать наличие полной врсии на устройстве")]
        [FullInspector.ShowInInspector]
        [FullInspector.InspectorMargin(12)]
        [FullInspector.InspectorIndent]
        [FullInspector.InspectorShowIf("usingLiteFullModel")]
        [FullInspector.InspectorOrder(3.18)]
        public bool trackFullVersion
        {
            // Reads true only when the stored flag is set, the lite/full model is on, and the
            // active type is not Full.
            get {
                return _trackFullVersion && _usingLiteFullModel && _activeAppType != MageAppType.Full;
            }
            private set {
                // Stores the combined condition rather than value. For example, setting true while
                // the active type is Full stores false, so switching the type later does not turn
                // tracking on.
                _trackFullVersion = value && _usingLiteFullModel && _activeAppType != MageAppType.Full;
            }
        }

        [FullInspector.InspectorOrder(3.2)]
        [FullInspector.InspectorIndent]
        [FullInspector.InspectorTooltip("Используется в Lite версии: GetFullVersion, etc.!")]
        [FullInspector.InspectorComment(FullInspector.CommentType.Warning, "App ID полной версии приложения!")]
        [FullInspector.InspectorMargin(12)]
        [FullInspector.ShowInInspector]
        [FullInspector.InspectorShowIf("usingLiteFullModel")]
        public string fullVersionAppId
        {
            // Returns the FullOfLite identifier only when the model is off and FullOfLite is
            // active; every other case, including model on, gives the Full identifier. The empty
            // setter discards edits.
            get {
                return (!usingLiteFullModel && activeAppType == MageAppType.FullOfLite) ? GetBundleIdentifier(MageAppType.FullOfLite) : GetBundleIdentifier(MageAppType.Full);
            }
            private set { }
        }

        [FullInspector.InspectorOrder(3.21)]
        [FullInspector.ShowInInspector]
        [FullInspector.InspectorIndent]
        [FullInspector.InspectorMargin(12)]
        [FullInspector.InspectorShowIf("usingLiteFullModel")]
        [FullInspector.InspectorComment(FullInspector.CommentType.Warning, "App ID лайт версии приложения!")]
        public string liteVersionAppId
        {
            // FullOfLite when that type is active, otherwise the Lite identifier; the empty setter
            // discards edits.
            get {
                return activeAppType == MageAppType.FullOfLite ? GetBundleIdentifier(MageAppType.FullOfLite) : GetBundleIdentifier(MageAppType.Lite);
            }
            private set { }
        }

        /// <summary>
        /// Uses the Full identifier whatever the active type or model, and hands it to
        /// MgCommonUtils.GetAppStoreUri to build the store address.
        /// </summary>
        public string GetFullVersionUri()
        {
            var fullVersionId = string.Empty;
            fullVersionId = GetBundleIdentifier(MageAppType.Full);
            return MgCommonUtils.GetAppStoreUri(fullVersionId);
        }

        [FullInspector.NotSerialized]
        public string fullVersionAppUrlScheme
        {
            // Filled from fullVersionAppId whenever the cache is empty. After that, changes to the
            // active type or model do not update it until the cache is cleared by a reload, since
            // its field is not serialized.
            get {
                if (string.IsNullOrEmpty(_fullVersionAppUrlScheme)) {
                    _fullVersionAppUrlScheme = fullVersionAppId;
                }
                return _fullVersionAppUrlScheme;
            }
        }

        /// <summary>
        /// Returns the cached scheme from fullVersionAppUrlScheme unchanged.
        /// </summary>
        public string GetFullVersionAppUrl()
        {
            var result = fullVersionAppUrlScheme;
            return result;
        }

        public string fullVersionShortBundleId
        {
            get {
                if (_shortBundleIds == null) {
                    __InitShortBundlesId();
                }
                // Chooses the FullOfLite entry only when the model is on and FullOfLite is active,
                // otherwise the Full entry. Note that this condition differs from the one in
                // fullVersionAppId.
                return (_usingLiteFullModel && _activeAppType == MageAppType.FullOfLite) ? _shortBundleIds[MageAppType.FullOfLite] : _shortBundleIds[MageAppType.Full];
            }
        }

        public string liteVersionShortBundleId
        {
            get {
                if (_shortBundleIds == null) {
                    __InitShortBundlesId();
                }
                // Always the Lite entry, whatever type is active.
                return _shortBundleIds[MageAppType.Lite];
            }
        }

        private string GetShortBundleId(MageAppType appType)
        {
            if (_shortBundleIds == null) {
                __InitShortBundlesId();
            }
            return _shortBundleIds[appType];
        }

        /// <summary>
        /// Checks for exact, case-sensitive equality against the Lite, FullOfLite and Full entries
        /// in that order, and returns true on the first match. For example, if Lite holds "x", then
        /// "x" gives true and "X" gives false.
        /// </summary>
        public bool IsCurrentAppProduct(string shortBundleId)
        {
            if (_shortBundleIds == null) {
                __InitShortBundlesId();
            }
            var str = _shortBundleIds[MageAppType.Lite];
            if (str == shortBundleId)
                return true;
            str = _shortBundleIds[MageAppType.FullOfLite];
            if (str == shortBundleId)
                return true;
            str = _shortBundleIds[MageAppType.Full];
            if (str == shortBundleId)
                return true;
            return false;
        }

        [FullInspector.NotSerialized]
        public bool isAndroid
        {
            // Constant true, so every member gated by InspectorShowIf("isAndroid") is always
            // shown.
            get { return true; }
        }

        [FullInspector.NotSerialized]
        public bool isAndroidOBB
        {
            get { return false; }
        }

        [FullInspector.InspectorHidePrimary]
        [FullInspector.InspectorOrder(3.1), SerializeField]
        private Dictionary<MageAppType, string> _appIds;

        /// <summary>
        /// Backing cache for fullVersionAppUrlScheme; it is not saved, so it starts empty after
        /// each load.
        /// </summary>
        [NonSerialized]
        private string _fullVersionAppUrlScheme = string.Empty;

        /// <summary>
        /// Defaults to true, so the lite/full model is on unless the asset stores otherwise.
        /// </summary>
        [FullInspector.InspectorHidePrimary, SerializeField]
        [FullInspector.InspectorOrder(3.15)]
        private bool _usingLiteFullModel = true;

        [FullInspector.InspectorHidePrimary, SerializeField]
        [FullInspector.InspectorOrder(3.17)]
        private bool _trackFullVersion;

        [FullInspector.InspectorHidePrimary, SerializeField]
        private Dictionary<MageAppType, string> _googleProjectNumber;

        [FullInspector.ShowInInspector]
        [FullInspector.InspectorDisabled]
        [FullInspector.InspectorDivider]
        [FullInspector.InspectorMargin(12)]
        [FullInspector.InspectorShowIf("isAndroid")]
        [FullInspector.InspectorOrder(7.1)]
        [FullInspector.InspectorTooltip("Project number from the Google cloud service")]
        public string googleProjectNumber
        {
            // Indexes directly with no fallback, and is read-only in the inspector because of
            // InspectorDisabled.
            get { return _googleProjectNumber[_activeAppType]; }
            private set { _googleProjectNumber[_activeAppType] = value; }
        }

        [FullInspector.ShowInInspector]
        [FullInspector.InspectorDisabled]
        [FullInspector.InspectorShowIf("isAndroid")]
        [FullInspector.InspectorOrder(7.2)]
        [FullInspector.InspectorTooltip("public key from the Android developer portal")]
        public string googlePublicKey
        {
            // Same rules as googleProjectNumber: there is no lazy creation, the map must hold the
            // active type, and it is read-only in the inspector.
            get { return _googlePublicKey[_activeAppType]; }
            private set { _googlePublicKey[_activeAppType] = value; }
        }

        [FullInspector.InspectorHidePrimary, SerializeField]
        private Dictionary<MageAppType, string> _googlePublicKey;

        #region Android OBB Support
        [FullInspector.ShowInInspector]
        [FullInspector.InspectorHeader("APK Expansion")]
        [FullInspector.InspectorOrder(7.5)]
        [FullInspector.InspectorMargin(10)]
        [FullInspector.InspectorShowIf("isAndroid")]
        public bool splitBinary
        {
            // When the map is missing, it is created through DefValueForEnumKey(false, false),
            // then read with false as the SafeGet fallback.
            get {
                if (_splitBinary == null) {
                    _splitBinary = new Dictionary<MageAppType, bool>().DefValueForEnumKey(false, false);
                }
                return _splitBinary.SafeGet(_activeAppType, false);
            }
            // Writes only the active type's flag, creating the map the same way as the getter when
            // it is missing.
            private set {
                if (_splitBinary == null) {
                    _splitBinary = new Dictionary<MageAppType, bool>().DefValueForEnumKey(false, false);
                }
                _splitBinary.SafeSet(_activeAppType, value);
            }
        }

        [FullInspector.InspectorHidePrimary, SerializeField]

        private Dictionary<MageAppType, bool> _splitBinary;
        #endregion
    }

    /// <summary>
    /// Scene build indexes. The logo scene is fixed at 0, the main scene defaults to 1, and the
    /// banner scene defaults to -1.
    /// </summary>
    [Serializable]
    public class SceneSettings
    {
        [FullInspector.InspectorHidePrimary, SerializeField]
        private int _mainIndex = 1;

        [FullInspector.InspectorHidePrimary, SerializeField]
        private int _bannerIndex = -1;

        [FullInspector.ShowInInspector]
        public int logoIndex { get { return 0; } }

        [FullInspector.ShowInInspector]
        public int mainIndex
        {
            get { return _mainIndex; }
            set { _mainIndex = value; }
        }

        [FullInspector.InspectorHeader("It is index for scene with banner to Push-Cross Service")]
        [FullInspector.InspectorMargin(16)]
        [FullInspector.ShowInInspector]
        public int bannerIndex
        {
            get { return _bannerIndex; }
            // Discards assignments, so bannerIndex comes only from the serialized _bannerIndex.
            private set { }
        }
    }

    [Serializable]
    public class FuzzyRunServicesSettings
    {
        /// <summary>
        /// Given in hours, limited to 0 to 72 in the inspector, with a default of 25.
        /// </summary>
        [FullInspector.InspectorTooltip("время в часах")]
        [FullInspector.InspectorComment(FullInspector.CommentType.None, "Период сна(в часах) для сервисов с нечеткой логикой запуска")]
        [FullInspector.InspectorRange(0, 72)]
        [FullInspector.InspectorOrder(1)]
        public float sleepTimeOut = 25f;

        /// <summary>
        /// Not serialized and disabled in the inspector, so it starts false on each load and
        /// changes only when code sets it.
        /// </summary>
        [FullInspector.ShowInInspector]
        [FullInspector.InspectorComment(FullInspector.CommentType.None, "Индикатор запуска сервисов с Fuzzy logic")]
        [FullInspector.InspectorDisabled]
        [FullInspector.NotSerialized]
        [FullInspector.InspectorOrder(2)]
        public bool disableRun;
    }

    [Serializable]
    public class PNSSettings
    {
        [FullInspector.InspectorHidePrimary]
        [SerializeField]
        private bool _enabled;

        [FullInspector.ShowInInspector]
        public bool enabled
        {
            // Reads false on TV devices whatever the stored flag says; the stored value applies
            // only on other devices.
            get { return _enabled && !SysUtilsProxy.isTV; }
            private set { _enabled = value; }
        }

        /// <summary>
        /// Shown, read-only, only while enabled is true.
        /// </summary>
        [FullInspector.InspectorShowIf("enabled")]
        [FullInspector.InspectorDisabled]
        public string oneSignalAppId;

        /// <summary>
        /// Время ожидания Push инициализации (в сек.)
        /// </summary >
        [FullInspector.InspectorHeader("Время ожидания Push инициализации (в сек.)")]
        [FullInspector.InspectorShowIf("enabled")]
        [FullInspector.InspectorRange(0, 10)]
        public float timeWaitPushInit;
    }
    [Serializable]
    public class AppLinkSettings
    {
        public string appId;
    }
    /// <summary>
    /// App link settings for one key of AppSettings.appDomain, with one AppLinkSettings per app
    /// type.
    /// </summary>
    [Serializable]
    public class AppDomainSettings
    {
        [FullInspector.InspectorHidePrimary, SerializeField]
        private Dictionary<MageAppType, AppLinkSettings> _appLinks;

        [FullInspector.InspectorMargin(20)]
        [FullInspector.InspectorHeader("Список AppLinks для AppDomain")]
        [FullInspector.InspectorOrder(0.1f)]
        [FullInspector.ShowInInspector]
        public Dictionary<MageAppType, AppLinkSettings> appLinks
        {
            // Created on demand through DefValueForEnumKey(null, true) the first time it is read
            // while null.
            get {
                if (_appLinks == null) {
                    _appLinks = new Dictionary<MageAppType, AppLinkSettings>().DefValueForEnumKey(null, true);

                }
                return _appLinks;
            }
            private set { _appLinks = value; }
        }

        [FullInspector.InspectorMargin(10)]
        [FullInspector.InspectorHeader("Из платной переходить на платную")]

        [FullInspector.InspectorOrder(0.3f)]
        public bool paidToPaid;
    }

    [Serializable]
    public class DLCSettings
    { 
        /// <summary>
        /// A fixed string with no stored value; edits cannot change it.
        /// </summary>
        [FullInspector.InspectorOrder(2)]
        [FullInspector.ShowInInspector]
        public string suffixContentUri { get { return "http://u.apps.example"; } }
    }

    [Serializable]
    public class CPSettings
    { 
        [FullInspector.InspectorOrder(5.5)]
        [FullInspector.InspectorHidePrimary, SerializeField]
        private Dictionary<MageAppUILang, string> _uriPrefabs;

        /// <summary>
        /// These public fields are serialized directly; InspectorOrder sets their position, and the
        /// warning comments mark the switches that change runtime behaviour.
        /// </summary>
        [FullInspector.InspectorOrder(0.1)]
        [FullInspector.InspectorComment(FullInspector.CommentType.Warning, "Отключить кросс промоушен")]
        public bool disable;

        [FullInspector.InspectorOrder(1)]
        [FullInspector.InspectorComment(FullInspector.CommentType.Warning, "TestMode!")]
        public bool testMode;

        [FullInspector.InspectorOrder(2)]
        [FullInspector.InspectorTooltip("Применяется при testMode == true. Если true то сбрасывает сохраненные настройки!")]
        [FullInspector.InspectorComment(FullInspector.CommentType.None, "!D TestMode: Reseting setting.")]
        [FullInspector.InspectorShowIf("testMode")]
        public bool resetActiveUpdate = true;

        /// <summary>
        /// The tooltip gives -1 as the value that never stops background content loading.
        /// </summary>
        [FullInspector.InspectorOrder(4)]
        [FullInspector.InspectorTooltip("Индекс сцены с которой отключается фоновая загрузка контента. Если -1, то работает всегда.")]
        [FullInspector.InspectorComment(FullInspector.CommentType.None, "Индекс сцены с которой отключается фоновая загрузка контента.")]
        public int denyRunUpdateFromLevel = -1;

        [FullInspector.InspectorOrder(5)]
        [FullInspector.InspectorName("uiViewMode")]      
        public MageAppUIViewMode uiViewMode = MageAppUIViewMode.CrossPromotionView;

        /// <summary>
        /// The inspector comment asks for at least 0.25 seconds; this default matches that value.
        /// </summary>
        [FullInspector.InspectorOrder(6)]
        [FullInspector.InspectorComment(FullInspector.CommentType.None, "Пауза перед завершением задачи загрузки изображений. (>=0.25 sec)")]       
        public float waitBeforeCompleteImagesLoading = 0.25f;

        /// <summary>
        /// Read through a private setter, so the map can be edited but not replaced from outside.
        /// </summary>
        [FullInspector.ShowInInspector]
        [FullInspector.InspectorOrder(5.51)]
        public Dictionary<MageAppUILang, string> uriPrefabs
        {
            get { return _uriPrefabs; }
            private set { _uriPrefabs = value; }
        }
    }
    [Serializable]
    public class DynamicLinksSettings
    {
        /// <summary>
        /// Not saved in the asset; it holds only what code assigns at runtime.
        /// </summary>
        [NonSerialized]
        public AppsIdState appsId;
    }
    [Serializable]
    public class IAPSettings
    { 
        [FullInspector.InspectorOrder(1)]
        public bool enabled;

        /// <summary>
        /// Shown only when purchases are enabled, while getFullVersionViewMode below is shown only
        /// when they are not, so the inspector offers one of the two flows at a time.
        /// </summary>
        [FullInspector.InspectorOrder(2)]
        [FullInspector.InspectorShowIf("enabled")]
        [FullInspector.InspectorName("UIView Mode")]
        public MageAppUIViewMode uiViewMode = MageAppUIViewMode.InAppView;

        [FullInspector.InspectorOrder(2.05)]
        [FullInspector.InspectorHideIf("enabled")]
        public MageAppUIViewMode getFullVersionViewMode = MageAppUIViewMode.BuyFullVersionView;

        [FullInspector.InspectorOrder(2.1)]
        [FullInspector.InspectorName("Broadcast PlayMaker Events")]
        public bool broadcastPMEvents = true;

        /// <summary>
        /// Limited to 0.2 to 2.5 seconds in the inspector.
        /// </summary>
        [FullInspector.InspectorTooltip("Задержка перед закрытием UIView InApp/GetFullVersion для создания эффектов")]
        [FullInspector.InspectorOrder(4.1)]
        [FullInspector.InspectorRange(0.2f, 2.5f)]
        public float timeWaitBeforeClose = 0.2f;

        [FullInspector.InspectorHidePrimary]
        [FullInspector.InspectorOrder(3)]
        [SerializeField]
        private Dictionary<MageAppUILang, string> _uriPrefabs;

        [FullInspector.InspectorHidePrimary]
        [FullInspector.InspectorOrder(3.05)]
        [SerializeField]
        private Dictionary<MageAppUILang, string> _uriGfVPrefabs;

        /// <summary>
        /// Visible only when enabled, complementing getFullVersionUriPrefabs, which is visible only
        /// when purchases are disabled.
        /// </summary>
        [FullInspector.InspectorShowIf("enabled")]
        [FullInspector.InspectorOrder(3.1)]
        [FullInspector.ShowInInspector]
        public Dictionary<MageAppUILang, string> uriPrefabs
        {
            get { return _uriPrefabs; }
            private set { _uriPrefabs = value; }
        }

        [FullInspector.InspectorOrder(3.15), FullInspector.ShowInInspector]
        [FullInspector.InspectorHideIf("enabled")]
        public Dictionary<MageAppUILang, string> getFullVersionUriPrefabs
        {
            get { return _uriGfVPrefabs; }
            private set { _uriGfVPrefabs = value; }

        }

    }

    /// <summary>
    /// UI language choice, Resources paths for texts, textures and sounds, the click sound name and
    /// the screen sleep timeout.
    /// </summary>
    [Serializable]
    public class UISettings
    {
        [FullInspector.InspectorHidePrimary, SerializeField]
        private Dictionary<MageAppUILang, bool> _supportedLang;

        [FullInspector.InspectorHidePrimary, SerializeField]
        private bool _isMultiLang = true;

        [FullInspector.InspectorHidePrimary]
        [SerializeField]
        private MageAppUILang _defaultLang = MageAppUILang.en;

        [FullInspector.ShowInInspector]
        [FullInspector.InspectorComment(FullInspector.CommentType.None, "!R")]
        public bool isMultiLang
        {
            get { return _isMultiLang; }
            // Turning multi-language on forces the default language back to en and clears the
            // cached string; turning it off leaves the current default.
            private set
            {
                _isMultiLang = value;
                if (_isMultiLang) {
                    _defaultLang = MageAppUILang.en;
                    _defaultLangStr = string.Empty;
                }
            }
        }
        private string _defaultLangStr = string.Empty;

        [FullInspector.ShowInInspector]
        [FullInspector.InspectorComment(FullInspector.CommentType.None, "!R")]
        public MageAppUILang defaultLang
        {
            get { return _defaultLang; }
            // Always clears the cached string first. In multi-language mode only en is accepted,
            // and any other value is logged as an error and ignored. In single-language mode any
            // value except MageAppUILang.no is stored, and no is ignored silently. For example,
            // with multi-language on, setting ru logs an error and keeps en.
            private set
            {
                _defaultLangStr = string.Empty;
                if (_isMultiLang) {
                    if (value == MageAppUILang.en) {
                        _defaultLang = value;
                    } else {
                        Debug.LogError("AppSettings:DefaultLang: '".AddTime() + value + "' no suppoerted value!");
                    }
                } else {
                    if (value != MageAppUILang.no) {
                        _defaultLang = value;
                    }
                }
            }
        }
        /// <summary>
        /// The exact entry count a supportedLang map must have to be accepted.
        /// </summary>
        const int langCount = 18;

        /// <summary>
        /// Shown only while multi-language mode is on.
        /// </summary>
        [FullInspector.InspectorShowIf("_isMultiLang")]
        [FullInspector.ShowInInspector]
        public Dictionary<MageAppUILang, bool> supportedLang
        {
            get { return _supportedLang; }
            // A null map or one of the wrong size is ignored silently and the old map is kept.
            set
            {
                if (value != null && value.Count == langCount) {
                    _supportedLang = value;
                }
            }
        }
        
        [FullInspector.InspectorComment(FullInspector.CommentType.None, "Сайт: домашняя страница")]
        [FullInspector.ShowInInspector]
        [FullInspector.InspectorMargin(12)]
        public string uriHome
        {
            get { return "http://apps.example"; }
        }

        [System.Obsolete("AppSettings.UI.Nested.cs - use property uriHome")]
        public string UrlHome
        {
            get { return uriHome; }
        }

        [FullInspector.InspectorComment(FullInspector.CommentType.None, "Путь к текстовым assets в Resources")]
        [FullInspector.ShowInInspector]
        public string uriTexts
        {
            // A fixed path relative to a Resources folder, ending in a slash so file names can be
            // appended directly.
            get { return "UI/Texts/"; }
        }

        [System.Obsolete("AppSettings.UI.Nested.cs - use property uriTexts")]
        public string UriTexts
        {
            get { return uriTexts; }
        }

        [FullInspector.InspectorComment(FullInspector.CommentType.None, "Путь к текстурам в Resources")]
        [FullInspector.ShowInInspector]
        public string uriTextures
        {
            get { return "UI/Textures/"; }
        }

        [System.Obsolete("AppSettings.UI.Nested.cs - use property uriTextures")]
        public string UriTextures
        {
            get { return uriTextures; }
        }

        [FullInspector.InspectorComment(FullInspector.CommentType.None, "Путь к звуковым эффектам в Resources")]
        [FullInspector.ShowInInspector]
        public string uriSounds
        {
            get { return "UI/Sounds/"; }
        }

        [System.Obsolete("AppSettings.UI.Nested.cs - use property uriSounds")]
        public string UriSounds
        {
            get { return uriSounds; }
        }

        /// <summary>
        /// Not saved in the asset, so every load starts with SingleClick.
        /// </summary>
        [NonSerialized]
        private string _clickName = "SingleClick";

        [FullInspector.InspectorComment(FullInspector.CommentType.None, "Имя аудиофайла клика")]
        [FullInspector.ShowInInspector]
        public string clickName
        {
            get { return _clickName; }
            // A null or empty value resets the name to SingleClick, so clickName is never empty.
            private set
            {
                if (!string.IsNullOrEmpty(value)) {
                    _clickName = value;
                } else {
                    _clickName = "SingleClick";
                }
            }
        }
        [FullInspector.ShowInInspector]
        public string uriClick
        {
            // Joins the sounds folder and the click name. For example, the defaults give
            // "UI/Sounds/SingleClick".
            get { return uriSounds + clickName; }
        }

        /// <summary>
        /// Per its comment, -1 means never sleep and -2 means use the system setting; positive
        /// values up to 300 are allowed in the inspector.
        /// </summary>
        [FullInspector.InspectorRange(-2, 300)]
        [FullInspector.InspectorComment(FullInspector.CommentType.None, "Screen SleepTimeout.NeverSleep = -1 or SleepTimeout.SystemSetting = -2")]
        public int sleepTimeout = -1;

        public string defaultLangStr
        {
            // Computed from defaultLang when the cache is empty. Both language setters clear the
            // cache, so the next read recomputes it.
            get {
                if (string.IsNullOrEmpty(_defaultLangStr)) {
                    _defaultLangStr = defaultLang.ConvertToString();
                }
                return _defaultLangStr;
            }
        }
    }
    /// <summary>
    /// Default parameters for screen fading and for the dimmed background behind the parental gate.
    /// </summary>
    [Serializable]
    public class EffectSettings
    {
        [FullInspector.InspectorTooltip("Параметры по умолчанию для ScreenFading")]
        public Mage.Effects.FadingParams fading;

        [FullInspector.InspectorTooltip("Параметры по умолчанию для фона затемнения Parental Gate")]
        public Mage.Effects.BackScreenParams parentalGateBackScreen;
    }
}
