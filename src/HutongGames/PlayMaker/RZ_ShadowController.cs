/*
 * Finishes immediately on entry and does nothing else.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker
{
	public class RZ_ShadowController : FsmStateAction
	{
		public override void OnEnter()
		{
			Finish();
		}

	}
}
