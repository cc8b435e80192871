/*
 * A PlayMaker action that fires nullTouch on every update frame with no touches on screen, and
 * never finishes by itself.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	public class AN_CRE_touchController : FsmStateAction
	{
        public FsmEvent nullTouch;


        public override void OnEnter()
		{
        }

        public override void OnUpdate()
        {
            if (Input.touchCount == 0)
            {
                Fsm.Event(nullTouch);
            }
        }
	}
}
