using System.IO;
using UnityEngine;

public static class MgUnityHelper
{
	/// <summary>Loads the asset subPath + name from Resources (the extension is the editor's); throws when it is missing.</summary>
	public static T CreateFromResources<T>(string subPath, string name, string ext) where T : Object
	{
		T asset = Resources.Load<T>(subPath + name);
		if (asset == null)
		{
			throw new FileNotFoundException("Resources: " + subPath + name + ext);
		}
		return asset;
	}

	public static MageAppPlatform platform
	{
		get
		{
#if UNITY_ANDROID
			return MageAppPlatform.Android;
#elif UNITY_IOS
			return MageAppPlatform.iOS;
#else
			return MageAppPlatform.Standalone;
#endif
		}
	}
}
