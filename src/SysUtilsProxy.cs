using System.Collections.Generic;
using UnityEngine;

/// <summary>Device queries. The device itself is the engine's: here it is a phone with no other app installed unless the host lists one.</summary>
public static class SysUtilsProxy
{
	public static bool isTV
	{
		get { return false; }
	}

	/// <summary>Screen diagonal in inches.</summary>
	public static float screenSize
	{
		get { return Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi; }
	}

	public static int apiLevel
	{
		get { return 0; }
	}

	/// <summary>The apps the device reports as installed (by the id or scheme asked for): none unless the host adds one.</summary>
	public static readonly List<string> installedApps = new List<string>();

	public static bool AppIsInstalled(string appUrl)
	{
		return installedApps.Contains(appUrl);
	}
}
