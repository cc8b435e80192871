/*
 * Sends sendEvent by name to a PlayMakerFSM on an ancestor of the target: either the direct
 * parent, or the ancestor parentLevel steps up, optionally with every ancestor in between.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class RZ_SendEventToParent : FsmStateAction {
        public FsmOwnerDefault gameObject;
        public FsmEvent sendEvent;
        public FsmInt parentLevel;
        public FsmBool recursive;
        GameObject GO;
        
        public override void OnEnter()
        {
            GO = Fsm.GetOwnerDefaultTarget(gameObject); 
            
            // Levels of 1 or less go to the direct parent only.
            if (parentLevel.Value > 1)
            {
                // With parentLevel 3 and recursive on, the parent, grandparent and
                // great-grandparent each receive the event; with recursive off, only the
                // great-grandparent does.
                for (int i = 0; i < parentLevel.Value; i++)
                {
                    // At the root the walk stops, so the root receives the event once.
                    if(GO.transform.parent)
                    {
                        GO = GO.transform.parent.gameObject;
                    }
                    else
                    {
                        // If the target itself has no parent the loop stops at once, so with
                        // recursive off the target's own FSM receives the event.
                        break;
                    }

                    if (recursive.Value)
                    {
                        if(GO.GetComponent<PlayMakerFSM>())
                        { 
                                GO.GetComponent<PlayMakerFSM>().SendEvent(sendEvent.Name);
                        }
                    }
                } 
            }
            else
            {
                // A missing parent, or a parent without a PlayMakerFSM, means nothing is sent on
                // this path.
                if (GO.transform.parent && GO.transform.parent.GetComponent<PlayMakerFSM>())
                {
                    GO.transform.parent.GetComponent<PlayMakerFSM>().SendEvent(sendEvent.Name);
                }
                Finish();
                return;
            }
            
            // Without recursive only the final ancestor receives the event.
            if (!recursive.Value)
            {
                if(GO.GetComponent<PlayMakerFSM>())
                { 
                    GO.GetComponent<PlayMakerFSM>().SendEvent(sendEvent.Name); 
                } 
            } 

            Finish();
        }

    }
}
