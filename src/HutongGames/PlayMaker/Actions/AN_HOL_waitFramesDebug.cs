/*
 * Waits the set number of frames, then finishes and sends finishEvent if one is set, logging the
 * counter each frame.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("FF2_Custom")]
    public class AN_HOL_waitFramesDebug : FsmStateAction
    {
        [RequiredField]
        public FsmInt frames;
        public FsmEvent finishEvent;
        int counter = 0;
        public override void Reset()
        {
            frames = 1;
            finishEvent = null;
        }

        public override void OnEnter()
        {
            // The counter starts at 1 and is raised before each check; with frames 3 it reaches 2,
            // 3 and 4, so the action finishes on the third update.
            counter = 1;
            // A count of zero or less sends finishEvent at once without waiting.
            if (frames.Value <= 0)
            {
                Fsm.Event(finishEvent);
                Finish();
                return;
            }
        }

        // Code that runs every frame...
        public override void OnUpdate()
        {
           
            counter++;
            Debug.Log(counter);
            if (counter > frames.Value)
            {
                Finish();
                if(finishEvent != null) Fsm.Event(finishEvent);
            }
                
        }
    }
}
