/*
 * Sends sendEvent to each target in eventTarget, and finishes once the delayed send has gone out.
 * The events go at once when delay is under 0.001 s, and otherwise as delayed events through the
 * FSM. All targets share one delay, so their events fall due together.
 */
using UnityEngine;


namespace HutongGames.PlayMaker.Actions 
{
    [ActionCategory("FF2_Custom")]
    [Tooltip("Sends an Event after an optional delay to many GOs. NOTE: To send events between FSMs they must be marked as Global in the Events Browser.")]
    public class RZ_SendEventToManyGOs : FsmStateAction
    {
        [Tooltip("Where to send the event.")]
        public FsmEventTarget[] eventTarget;
        [Tooltip("The event to send. NOTE: Events must be marked Global to send between FSMs.")]
        [RequiredField]
        public FsmEvent sendEvent;
        [Tooltip("Optional delay in seconds.")]
        [HasFloatSlider(0f, 10f)]
        public FsmFloat delay;
        [Tooltip("Repeat every frame. Rarely needed.")]
        public bool everyFrame;
        /// <summary>
        /// Holds only the last delayed event created, which is the one OnUpdate checks.
        /// </summary>
        private DelayedEvent delayedEvent;

        public override void Reset(){this.eventTarget = null;this.sendEvent = null;this.delay = null;this.everyFrame = false;}

        public override void OnEnter()
        {
            // A delay below 0.001 s counts as none: every target is sent the event now and the
            // action finishes here.
            if (this.delay.Value < 0.001f)
            {
                foreach(FsmEventTarget target in this.eventTarget)
                base.Fsm.Event(target, this.sendEvent);
                base.Finish();
            }
            else
            {
                foreach(FsmEventTarget target in this.eventTarget)
                    this.delayedEvent = base.Fsm.DelayedEvent(target, this.sendEvent, this.delay.Value);
            }
        }

        public override void OnUpdate()
        {
            if (!this.everyFrame)
            {
                // With everyFrame set this check is skipped, so after a delayed send the action
                // does not finish from here.
                if (DelayedEvent.WasSent(this.delayedEvent))
                {
                    base.Finish();
                }
            }
        }
    }
}
