/// <summary>The running app's bundle identifier, as the settings give it.</summary>
public static class BundleInfoBindings
{
	public static string bundleIdentifier
	{
		get { return AppSettings.instance.appInfo.bundleIdentifier; }
	}
}
