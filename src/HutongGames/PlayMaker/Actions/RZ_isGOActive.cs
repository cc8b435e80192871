/*
 * Sends goIsActive or goIsNotActive depending on whether the target is active in the scene
 * hierarchy. If the matching event is unset, it finishes instead.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	
	public class RZ_isGOActive : FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		public FsmEvent goIsActive;
        public FsmEvent goIsNotActive;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            // activeInHierarchy is false when the object or any of its parents is inactive.
            if (go.activeInHierarchy)
            {
                if (goIsActive != null)
                {
                    // The sent event drives the FSM's transition, so this path does not call
                    // Finish.
                    Fsm.Event(goIsActive);
                }
                else
                {
                    Finish();
                }
            }
            else
            {
                if (goIsNotActive != null)
                {
                    Fsm.Event(goIsNotActive);
                }
                else
                {
                    Finish();
                }
            }
        }
    }
}
