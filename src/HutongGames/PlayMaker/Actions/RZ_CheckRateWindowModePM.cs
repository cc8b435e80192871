using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Sends safeEvent only when a mode is stored and it is not "dangerous"; with no stored mode
	/// nothing is sent.
	/// </summary>
	public class RZ_CheckRateWindowModePM : FsmStateAction
	{
		public FsmEvent safeEvent;
		
		public override void OnEnter()
		{
			if(PlayerPrefs.HasKey("rateWindowMode")) // Do if key is exsist
			{
				string mode = PlayerPrefs.GetString("rateWindowMode"); // Get mode from PlayerPrefs
				if(mode != "dangerous"){
					if(string.IsNullOrEmpty(safeEvent.Name) == false) 
						Fsm.Event(safeEvent); // Do safeEvent if mode is not "dangerous"
				}
			}

			Finish();
		}
	}
}
