/// <summary>Started by AppState.Start; its service is not part of this code.</summary>
public class FVTSwitchAppController : GlobalSingletonBehaviour<FVTSwitchAppController>
{
}
