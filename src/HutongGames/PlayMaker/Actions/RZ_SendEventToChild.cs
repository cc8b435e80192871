/*
 * Follows the child indices in childLevel down from the target and sends sendEvent by name to the
 * first PlayMakerFSM found there. With two or more indices, each index picks a child of the object
 * reached so far, and recursive decides whether every object on the path or only the last one
 * reached receives the event. With one index only that direct child is tried; with none, nothing
 * is sent.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class RZ_SendEventToChild : FsmStateAction {
        public FsmOwnerDefault gameObject;
        public FsmEvent sendEvent;
        public FsmInt[] childLevel;
        public FsmBool recursive;
        GameObject GO;
        PlayMakerFSM pm;

        public override void OnEnter()
        {
            GO = Fsm.GetOwnerDefaultTarget(gameObject); 

            if (childLevel.Length > 1)
            {
                for (int i = 0; i < childLevel.Length; i++)
                {
                    // An index is valid up to childCount-1, so 0..2 for three children. A bad
                    // index logs its position in childLevel and stops the walk, so without
                    // recursive the deepest object reached so far, possibly the target itself,
                    // gets the event.
                    if (GO.transform.childCount-1 >= childLevel[i].Value)
                    {
                        GO = GO.transform.GetChild(childLevel[i].Value).gameObject;
                        
                        if (recursive.Value)
                        {
                            if (pm = GO.GetComponent<PlayMakerFSM>())
                            {
                                pm.SendEvent(sendEvent.Name);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("No child level, index " + i);
                        break;
                    }
                }

                // With recursive on, the end of the path already received the event in the walk.
                if (!recursive.Value)
                {
                    if (pm = GO.GetComponent<PlayMakerFSM>())
                    {
                        pm.SendEvent(sendEvent.Name);
                    }
                }
            }
            else
            {
                // An index out of range here sends nothing and logs nothing.
                if (childLevel.Length > 0 && GO.transform.childCount > childLevel[0].Value)
                {
                    if (GO.transform.GetChild(childLevel[0].Value).GetComponent<PlayMakerFSM>())
                    {
                        GO.transform.GetChild(childLevel[0].Value).GetComponent<PlayMakerFSM>().SendEvent(sendEvent.Name);
                    }
                }
            }



            Finish();
        }

    }
}
