/*
 * Store links, screen-aspect detection with a cache, and logged URL opening.
 */
using UnityEngine;

public static class MgCommonUtils
{
	/// <summary>
	/// AspectOthers also means "not computed", so an unmatched screen is measured again on every
	/// call. ResetAspect forces a recheck after the screen changes.
	/// </summary>
	private static MageAppAspectRatio _aspect = MageAppAspectRatio.AspectOthers;

	public static string GetAppStoreUri(string appId)
	{
		switch (PrjSettings.instance.activePlatformSettings.appStore)
		{
			// Undefined and GooglePlay both fall to the market link below.
			case MageAppStore.Amazon: return "amzn://apps/android?p=" + appId;
			case MageAppStore.AppStore: return "itms-apps://itunes.apple.com/app/id" + appId;
			default: return "market://details?id=" + appId;
		}
	}

	public static void ResetAspect()
	{
		_aspect = MageAppAspectRatio.AspectOthers;
	}

	/// <summary>The screen's aspect, long side over short side, matched to the nearest known ratio.</summary>
	public static MageAppAspectRatio GetAspectRatio()
	{
		if (_aspect == MageAppAspectRatio.AspectOthers)
		{
			// The ratio is long side over short side, so orientation does not matter. For example,
			// 2048x1536 gives 1.333 (4x3), 1920x1080 gives 1.778 (16x9), and 2340x1080 gives 2.17
			// (stays Others). The Max(1, …) guards a zero size.
			float ratio = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Max(1, Mathf.Min(Screen.width, Screen.height));
			if (Mathf.Abs(ratio - 4f / 3f) < 0.05f) _aspect = MageAppAspectRatio.Aspect4x3;
			else if (Mathf.Abs(ratio - 3f / 2f) < 0.05f) _aspect = MageAppAspectRatio.Aspect3x2;
			else if (Mathf.Abs(ratio - 16f / 10f) < 0.05f) _aspect = MageAppAspectRatio.Aspect16x10;
			else if (Mathf.Abs(ratio - 16f / 9f) < 0.05f) _aspect = MageAppAspectRatio.Aspect16x9;
		}
		return _aspect;
	}

	/// <summary>0 for others, then 1 to 4 from the squarest ratio to the widest.</summary>
	public static int GetAspectRatioToIndex()
	{
		return (int)GetAspectRatio();
	}

	public static void OpenUriWithAudit(MonoBehaviour sender, string uri)
	{
		Debug.Log(("OpenUri: " + uri + " from " + (sender != null ? sender.name : string.Empty)).AddTime());
		Application.OpenURL(uri);
	}
}
