/*
 * At awake, loads the local identifier state and publishes it to the dynamic links settings. Start
 * then downloads the remote copy. If the download succeeds, its dataVersion differs and saving it
 * works, that copy replaces the state. One frame later the controller destroys its own object.
 */
using UnityEngine;

namespace ZalteRex.Services.DynamicLinks
{
	public class AppsIdContoller : GlobalSingletonBehaviour<AppsIdContoller>
	{
		private AppsIdState						_state;
		private AppSettings.DynamicLinksSettings _dls;

  		protected override void DoAwake()
        {
	        base.DoAwake();
			_state = AppsIdState.CreateDefaultInstance();
			_dls = AppSettings.instance.dynamicLinks;
			_dls.appsId = _state;
        }

        private System.Collections.IEnumerator Start()
        {
			string downUri = AppsIdState.defaultRemoteUri;
        	WWW www = new WWW(downUri);
			yield return www;
			if (www.isDone && string.IsNullOrEmpty(www.error))
			{
				AppsIdState newState = AppsIdState.CreateFromString(System.Text.Encoding.UTF8.GetString(www.bytes));
				// Any different version wins, higher or lower. A state that fails to save is not
				// adopted.
				if(newState != null && !_state.isEqualVersion(newState))
				{
					if(newState.SaveToFile())
					{
						_state = newState;
						_dls.appsId = _state;
					}
				}
			}
			
			yield return null;
			
			Destroy(gameObject);
		}
	}
}
