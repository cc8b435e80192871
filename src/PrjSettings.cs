using FullInspector;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Проектные настройки
/// </summary>
public partial class PrjSettings : FullInspector.BaseScriptableObject<FullInspector.FullSerializerSerializer>
{

    #region singleton
    private const string assetName = "PrjSettings";
    private const string subPath = "Settings/";
    private static PrjSettings _instance;
    public static PrjSettings instance
    {
        get
        {
            // Any failure while loading the asset falls back to a fresh in-memory instance, so
            // callers always get a non-null object, but with default values that are not saved to
            // disk.
            try
            {
                // The instance is loaded lazily once and then cached for the rest of the session.
                if (_instance == null)
                {
                    _instance = MgUnityHelper.CreateFromResources<PrjSettings>(subPath, assetName, ".asset");
                }

            }
            catch
            {
                _instance = ScriptableObject.CreateInstance<PrjSettings>();
            }

            return _instance;
        }
    }
    /// <summary>
    /// Builds the name as base_platform_store. For example, "Strings" becomes "Strings_" plus the
    /// platform text plus "_" plus the store text.
    /// </summary>
    public static string GetAssetNameToActivePlatform(string assetName)
    {// главный сборочный скрипт считает данную строку поиска из строкового ресурса текущей платформы 
        var store = instance.activePlatformSettings.appStore;
        return assetName + "_" + MgUnityHelper.platform.ConvertToString() + "_" + store.ConvertToString();
    }
    #endregion singleton

    #region Fields
    [SerializeField, InspectorOrder(1f), InspectorHidePrimary]
    private MageAppBrand _brand = MageAppBrand.Pixel;
    #endregion Fields

    #region Properties
    /// <summary>
    /// Текущий бренд
    /// </summary>
    [InspectorOrder(1.1f), ShowInInspector]
    public MageAppBrand brand
    {
        get { return _brand; }
        private set { _brand = value; }
    }

    /// <summary>
    /// Текущая платформа
    /// </summary>
    [ShowInInspector, NotSerialized]
    [InspectorOrder(1.2f)]
    public MageAppPlatform activeRuntimePlatform
    {
        get { return MgUnityHelper.platform; }
    }

    /// <summary>
    /// Настройки текущей платформы
    /// </summary>
    [ShowInInspector, InspectorHeader("Platform dependency settings"), InspectorDivider]
    [InspectorOrder(2.1f), InspectorMargin(16)]
    public PrjPlatformSettings activePlatformSettings
    {
        get
        {
            // With no entry for the current platform, or no dictionary yet, the default block is used.
            return _platformSettings.SafeGet(MgUnityHelper.platform, _defaultSettings);
        }
        private set
        {
            // The setter goes through SafeSet, like the getter through SafeGet.
            _platformSettings.SafeSet(MgUnityHelper.platform, value);
        }
    }
    #endregion Properties

    #region Serialized Fields
    /// <summary>
    /// Holds one settings block per platform, and activePlatformSettings picks the block by the
    /// runtime platform.
    /// </summary>
    [InspectorOrder(2f), InspectorHidePrimary, SerializeField]
    private Dictionary<MageAppPlatform, PrjPlatformSettings> _platformSettings;

    /// <summary>
    /// The order value 0.05 places the default block above brand (1) and the platform dictionary
    /// (2) in the inspector.
    /// </summary>
    [InspectorOrder(0.05f), InspectorHidePrimary]
    [InspectorMargin(16), SerializeField]
    private PrjPlatformSettings _defaultSettings = new PrjPlatformSettings();
    #endregion
}
