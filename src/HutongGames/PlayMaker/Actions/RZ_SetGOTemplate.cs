/*
 * Swaps the FSM template on the target's PlayMakerFSM component and finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("FF2_Dev")]
	public class RZ_SetGOTemplate : FsmStateAction
	{
        public FsmOwnerDefault GameObject;
        public FsmTemplate template;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(GameObject);
            // Any exception, such as a missing PlayMakerFSM component, is logged as an error, and
            // the action still finishes so the state can move on.
            try
            {
                PlayMakerFSM pmfsm = go.GetComponent<PlayMakerFSM>();
                pmfsm.SetFsmTemplate(template);
                Finish();
            }
            catch 
            {
                Debug.LogError("Нету преймейкера или что то другое");
                Finish();
            }
        }
    }
}
