/*
 * A PlayMaker action that, while two or more touches are down, fires replay and finishes once the
 * last touch in the list is higher than YMax on screen.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	public class AN_CRE_touchCounter : FsmStateAction
	{
        public FsmFloat YMax;
        public FsmEvent replay;
        private Vector3 vec;
        private GameObject _go;


        public override void OnEnter()
		{
        }

        public override void OnUpdate()
        {
            if (Input.touchCount > 1)
            {
                if (Mathf.Abs(Input.GetTouch(Input.touchCount-1).position.y) > YMax.Value)
                {
                    Fsm.Event(replay);
                    Finish();
                }
            }
        }
	}
}
