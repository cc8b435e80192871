/*
 * A PlayMaker action that, on entering its state, sets the enabled flag of the main camera's
 * BoxCollider and the global FF2/BlockButtons flag together: Lock sets both true, Unlock sets both
 * false. Then it finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Beldero.Utils;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("FF2_Velverel")]
	public class RZ_LOCK_SCREEN : FsmStateAction
	{
		public StatusEnum Status;

		public override void OnEnter()
		{

			switch (Status)
			{
				case StatusEnum.Lock:
					Camera.main.GetComponent<BoxCollider>().enabled = true;
					FsmVariables.GlobalVariables.GetFsmBool("FF2/BlockButtons").Value = true;
					break;
				case StatusEnum.Unlock:
					Camera.main.GetComponent<BoxCollider>().enabled = false;
					FsmVariables.GlobalVariables.GetFsmBool("FF2/BlockButtons").Value = false;
					break;
			}
			
			Finish();
		}

		public enum StatusEnum
		{
			Lock,
			Unlock
		}
	}
}
