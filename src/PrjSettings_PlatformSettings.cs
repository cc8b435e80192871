/*
 * Holds the per-platform settings block nested in PrjSettings: a chosen store plus on/off flags
 * for packages and debug modes. Each flag is a private serialized field, hidden in the inspector,
 * paired with a ShowInInspector property. The property's order value sits just above its field's,
 * such as 2.1 and 2.11. Section headers sit on the first shown property of each group. Most
 * setters are private, so other code can read the flags but not change them. Only appStore and
 * usingOBB have public setters.
 */
using System;

using FullInspector;
using UnityEngine;

/// <summary>
/// Проектные настройки
/// </summary>
public partial class PrjSettings
{
    #region Classes
    /// <summary>
    /// Настройки платфрм
    /// </summary>
    [Serializable]
    public class PrjPlatformSettings
    {
        #region Fields
        /// <summary>
        /// PrjSettings.GetAssetNameToActivePlatform appends this store to asset names, giving name,
        /// platform and store joined by underscores. A store left Undefined still appears in that
        /// name.
        /// </summary>
        [SerializeField, InspectorOrder(1f), InspectorHidePrimary]
        private MageAppStore _appStore = MageAppStore.Undefined;
        #endregion Fields

        #region Methods
        /// <summary>
        /// All fields here are an enum or bools, which are value types, so the memberwise copy
        /// shares no state with the original.
        /// </summary>
        public PrjPlatformSettings ShallowCopy()
        {
            return (PrjPlatformSettings)this.MemberwiseClone();
        }
        #endregion Methods

        #region Properties
        /// <summary>
        /// Выбранный стор 
        /// </summary>
        [InspectorOrder(1.1f), ShowInInspector]
        public MageAppStore appStore
        {
            get { return _appStore; }
            // Public, so the store can be set from code, unlike most flags in this block.
            set { _appStore = value; }
        }
        #endregion Properties
        #region Serialized Fields

        /// <summary>
        /// Hidden field at 2.1, shown property at 2.11. The inspector lists only the property,
        /// under the "Unity packages" header.
        /// </summary>
        [SerializeField, InspectorOrder(2.1f), InspectorHidePrimary]
        private bool _usingUnityAnalytics;
        [ShowInInspector, InspectorOrder(2.11f), InspectorTooltip("MAGE_ANALYTICS - On/off Unity Analytics")]
        [InspectorHeader("Unity packages"), InspectorMargin(4)]
        public bool usingUnityAnalytics
        {
            get { return _usingUnityAnalytics; }
            private set { _usingUnityAnalytics = value; }
        }

        [InspectorOrder(2.3f), InspectorHidePrimary, SerializeField]
        private bool _usingUnityIap;

        [ShowInInspector, InspectorOrder(2.31f), InspectorTooltip("MAGE_UIAP - On/off Unity IAP")]
        public bool usingUnityIap
        {
            get { return _usingUnityIap; }
            private set { _usingUnityIap = value; }
        }

        /// <summary>
        /// Only InputMT, FirebaseApp, PlayMaker and Uni2d default to true. A fresh block, such as
        /// PrjSettings' default settings, starts with just these four on.
        /// </summary>
        [SerializeField, InspectorOrder(3f), InspectorHidePrimary]
        private bool _usingInputMT = true;

        [ShowInInspector, InspectorOrder(3.01f), InspectorMargin(8)]
        [InspectorTooltip("MAGE_MT - InputMT для поддержки мультитач в проектах без мультитач")]
        [InspectorHeader("Mage packages")]
        public bool usingInputMT
        {
            get { return _usingInputMT; }
            private set { _usingInputMT = value; }
        }

        [InspectorOrder(3.1f), InspectorHidePrimary, SerializeField]
        private bool _usingPush;

        [ShowInInspector, InspectorOrder(3.11f)]
        public bool usingPush
        {
            get { return _usingPush; }
            private set { _usingPush = value; }
        }

        /// <summary>
        /// The property is declared before its field, but the inspector sorts by InspectorOrder, so
        /// 3.21 still follows the field's 3.2.
        /// </summary>
        [ShowInInspector, InspectorOrder(3.21f), InspectorTooltip("MAGE_ADS - On/off Ads")]
        public bool usingAds
        {
            get { return _usingAds; }
            private set { _usingAds = value; }
        }

        [SerializeField, InspectorOrder(3.2f), InspectorHidePrimary]
        private bool _usingAds;

        [SerializeField, InspectorOrder(4.1f), InspectorHidePrimary]
        private bool _usingFirebaseApp = true;
        [ShowInInspector, InspectorOrder(4.11f), InspectorTooltip("On/off FirebaseApp")]
        [InspectorHeader("FireBase packages"), InspectorMargin(8)]
        public bool usingFirebaseApp
        {
            get { return _usingFirebaseApp; }
            private set { _usingFirebaseApp = value; }
        }

        /// <summary>
        /// The five hidden fields of the third-party group come first, at 6.1 to 6.6. Their shown
        /// properties follow at 6.11 to 6.61, so each sits beside its own field's order value.
        /// </summary>
        [InspectorOrder(6.1f), InspectorHidePrimary, SerializeField]
        private bool _usingIAP;


        [SerializeField, InspectorOrder(6.2f), InspectorHidePrimary]
        private bool _usingPlayMaker = true;

        [SerializeField, InspectorOrder(6.3f), InspectorHidePrimary]
        private bool _usingUni2d = true;


        [SerializeField, InspectorOrder(6.5f), InspectorHidePrimary]
        private bool _usingGalleryScreenshot;

        [SerializeField, InspectorOrder(6.6f), InspectorHidePrimary]
        private bool _usingOBB;



        /// <summary>
        /// InspectorName labels it "using IAP". This lowest property of the group carries the "3rd
        /// party packages" header, so the header shows above the whole group.
        /// </summary>
        [ShowInInspector, InspectorOrder(6.11f), InspectorName("using IAP")]
        [InspectorHeader("3rd party packages"), InspectorMargin(8)]
        public bool usingIAP
        {
            get { return _usingIAP; }
            private set { _usingIAP = value; }
        }

        [ShowInInspector, InspectorOrder(6.21f)]
        public bool usingPlayMaker
        {
            get { return _usingPlayMaker; }
            private set { _usingPlayMaker = value; }
        }

        [ShowInInspector, InspectorOrder(6.31f)]
        public bool usingUni2d
        {
            get { return _usingUni2d; }
            private set { _usingUni2d = value; }
        }

        [ShowInInspector, InspectorOrder(6.51f)]
        public bool usingGalleryScreenshot
        {
            get { return _usingGalleryScreenshot; }
            private set { _usingGalleryScreenshot = value; }
        }

        [ShowInInspector, InspectorName("using OBB"), InspectorOrder(6.61f)]
        public bool usingOBB
        {
            get { return _usingOBB; }
            // Public setter, unlike the other package flags, so code outside this class can switch
            // it.
            set { _usingOBB = value; }
        }
        #endregion Serialized Fields

        #region DEBUGS
        /// <summary>
        /// Debug flags start at order 20, well past the package groups that end below 7, so they
        /// always list last. The "Debug settings" header sits on fileLog at 20.01.
        /// </summary>
        [InspectorOrder(20f)]
        [SerializeField, InspectorHidePrimary]
        private bool _fileLog;

        [InspectorHeader("Debug settings"), InspectorOrder(20.01f), ShowInInspector]
        [InspectorTooltip("MAGE_FILE_LOG - запись сообщений unity console в файл Application.persistentDataPath/AppLogs.txt")]
        [InspectorMargin(8)]
        public bool fileLog
        {
            get { return _fileLog; }
            private set { _fileLog = value; }
        }

        [InspectorOrder(20.1f)]
        [SerializeField, InspectorHidePrimary]
        private bool _mageDebug;

        [ShowInInspector, InspectorOrder(20.11f), InspectorTooltip("MAGE_DEBUG - расширенный вывод сообщений в консоль")]
        public bool mageDebug
        {
            get { return _mageDebug; }
            private set { _mageDebug = value; }
        }

        [SerializeField, InspectorOrder(20.2f), InspectorHidePrimary]
        private bool _iapDebug;

        [InspectorName("IAP Debug"), InspectorOrder(20.21f), ShowInInspector, InspectorTooltip("MAGE_IAP_DEBUG - тестовый режим для проверки IAP")]
        public bool iapDebug
        {
            get { return _iapDebug; }
            private set { _iapDebug = value; }
        }

        [SerializeField, InspectorOrder(20.3f), InspectorHidePrimary]
        private bool _dlcDebug;
        [InspectorName("DLC Debug"), InspectorOrder(20.31f), ShowInInspector, InspectorTooltip("MAGE_DLC_DEBUG - тестовый режим для проверки DLC")]
        public bool dlcDebug
        {
            get { return _dlcDebug; }
            private set { _dlcDebug = value; }
        }

        [SerializeField, InspectorOrder(20.4f), InspectorHidePrimary]
        private bool _pushDebug;
        [ShowInInspector, InspectorOrder(20.41f), InspectorTooltip("MAGE_PUSH_DEBUG - тестовый режим для проверки push notification")]
        public bool pushDebug
        {
            get { return _pushDebug; }
            private set { _pushDebug = value; }
        }

        [SerializeField, InspectorOrder(20.5f), InspectorHidePrimary]
        private bool _tvDebug;
        [InspectorName("TV Debug"), InspectorOrder(20.51f), ShowInInspector, InspectorTooltip("MAGE_TV_DEBUG - test mode for TV")]
        public bool tvDebug
        {
            get { return _tvDebug; }
            private set { _tvDebug = value; }
        }

        [SerializeField, InspectorOrder(20.6f), InspectorHidePrimary]
        private bool _prefsDebug;
        [InspectorName("Prefs Debug"), InspectorOrder(20.61f), ShowInInspector, InspectorTooltip("MAGE_PREFS_DEBUG - test mode for local prefs")]
        public bool prefsDebug
        {
            get { return _prefsDebug; }
            private set { _prefsDebug = value; }
        }

        /// <summary>
        /// The Firebase debug pair moves to 21.x, placing it after every 20.x debug flag.
        /// </summary>
        [SerializeField, InspectorOrder(21.1f), InspectorHidePrimary]
        private bool _fbDebug;
        [ShowInInspector, InspectorOrder(21.11f), InspectorName("Firebase App Debug"), InspectorTooltip("FB_DEBUG - расширенный вывод сообщений в консоль для FireBase")]
        public bool fbDebug
        {
            get { return _fbDebug; }
            private set { _fbDebug = value; }
        }

        [SerializeField, InspectorOrder(21.2f), InspectorHidePrimary]
        private bool _fbRCDebug;
        [ShowInInspector, InspectorOrder(21.21f), InspectorName("Firebase Remote Control Debug")]
        public bool fbRCDebug
        {
            get { return _fbRCDebug; }
            private set { _fbRCDebug = value; }
        }
        #endregion
    }
    #endregion Classes
}
