/// <summary>
/// Started by AppState.Start. While it lives it listens for mg_fvtAction (sent when a full-version
/// button is tapped and the full version is installed) and switches to the installed full version.
/// </summary>
public class FVTSwitchAppController : GlobalSingletonBehaviour<FVTSwitchAppController>
{
	private void OnFVTAction(FVTAction action)
	{
		if (action == FVTAction.CreateUIView)
		{
			MgCommonUtils.OpenUriWithAudit(this, AppSettings.instance.appInfo.GetFullVersionAppUrl());
		}
	}

	protected override void DoAwake()
	{
		Messenger.AddListener<FVTAction>("mg_fvtAction", OnFVTAction);
	}

	protected override void DoDestroy()
	{
		if (Messenger.eventTable.ContainsKey("mg_fvtAction"))
		{
			Messenger.RemoveListener<FVTAction>("mg_fvtAction", OnFVTAction);
		}
	}
}
