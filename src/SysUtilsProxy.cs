using UnityEngine;

/// <summary>Device queries. The device itself is the engine's: here it is a phone with no other app installed.</summary>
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

	public static bool AppIsInstalled(string appUrl)
	{
		return false;
	}
}
