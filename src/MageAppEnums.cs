/*
 * Shared enums for app type, UI language, view modes, screen aspect, platform, store, brand,
 * category and full-version actions.
 */
using System;

public enum MageAppType
{
	Full,
	FullOfLite,
	Lite
}

/// <summary>UI languages: the codes the app's tables and saved choice use.</summary>
public enum MageAppUILang
{
	None,
	en,
	ru,
	de,
	fr,
	es,
	pt,
	it,
	uk,
	zh_CN,
	zh_TW,
	ja,
	ko,
	tr,
	pl,
	nl,
	sv,
	no,
	da
}

/// <summary>
/// Values are powers of two so modes combine; ParentalGateService sets and clears ParentalGateView
/// with bitwise operations.
/// </summary>
[Flags]
public enum MageAppUIViewMode
{
	None = 0,
	DummyView = 1,
	ParentalGateView = 2,
	CrossPromotionView = 4,
	InAppView = 8,
	InAppActionView = 16,
	InfoWithInAppView = 32,
	FadingView = 64,
	PlayMakerView = 128,
	BuyFullVersionView = 256
}

/// <summary>
/// MgCommonUtils returns the numeric value as an index, so the order of members is meaningful.
/// </summary>
public enum MageAppAspectRatio
{
	AspectOthers,
	Aspect4x3,
	Aspect3x2,
	Aspect16x10,
	Aspect16x9
}

public enum MageAppPlatform
{
	Android,
	iOS,
	Standalone
}

public enum MageAppStore
{
	Undefined,
	GooglePlay,
	Amazon,
	AppStore
}

public enum MageAppBrand
{
	Pixel
}

public enum MageAppCategory
{
	Education,
	Games
}

public enum FVTAction
{
	CreateUIView
}
