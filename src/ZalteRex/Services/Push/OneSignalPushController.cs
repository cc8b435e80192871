namespace ZalteRex.Services.Push
{
	/// <summary>Started by AppState.Start when pns.enabled; the push service is not part of this code.</summary>
	public class OneSignalPushController : GlobalSingletonBehaviour<OneSignalPushController>
	{
	}
}
