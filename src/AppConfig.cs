/*
 * Compile-time constants shared across the app: default product, company and bundle identifiers,
 * service and store URI prefixes, name prefixes and suffixes for auto-created objects and asset
 * variants, and wait intervals given as time values and as frame counts.
 */
using UnityEngine;

public static class AppConfig
{
	public const string prefixZalteRex = "mtk_";

	public const string defaultProductName = "dummy";

	/// <summary>
	/// AppsIdState builds its remote download address from this prefix followed by "/dynamiclinks/"
	/// and its asset file name.
	/// </summary>
	public const string dlcPrefixServiceUri = "http://u.toolkit-apps.example/services";
	public const string defaultCompanyName = "EXAMPLE COMPANY LIMITED";
	public const string defaultPrefixBundleId = "biz.examplecompany";
	public const string defaultUrlHome = "http://toolkit-apps.example";
	public const string defaultSuffixContentUri = "http://u.toolkit-apps.example";
	public const string emailFeedback = "support@toolkit-apps.example";
	public const string prefixAppsDevUri = "https://play.google.com/store/apps/dev?id=";
	public const string idAppsDevUri = "0000000000000000000";

	/// <summary>
	/// AppState.uiContainer looks for a child with this name under the main camera, and uses it
	/// when it has to create one.
	/// </summary>
	public const string nameUIContainer = "UIContainer";
	public const string prefixAutoObject = "_auto_";
	public const string prefixAutoGlobalSingleton = "_autoGlobal_";
	public const string prefixFVTAutoObject = "_fvtAuto_";

	public const string langToUniAssets = "uni";
	public const string sufixToUniAssets = "_uni";
	public const string sufixToAlphaTexture = "_Alpha";
	public const string sufixToMesh = "_mesh";
	public const string sufixToPortrait =  "_P";

	public const float timeWaitQuantium = 0.05f;
	public const float timeWaitFinishing = 0.2f;
	public const float timeWaitUnload = 0.25f;
	public const float timeWaitFrame = 0.12f;
	public const float timeWaitRunServices = 1f;

	public const int frameWaitAsync = 3;
	public const int frameWaitAsyncShort = 1;
	public const int fvtFrameWaitAsync = 5;

	/// <summary>
	/// Declared static readonly because arrays cannot be const; readonly fixes only the array
	/// reference, not its elements.
	/// </summary>
	public static readonly string[] propAlphaTextureInShader = { "_MainTex_Alpha", "_AlphaMap" };

	public const string imageFileExt = ".png";
}
