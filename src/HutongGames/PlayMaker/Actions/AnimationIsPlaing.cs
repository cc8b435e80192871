/*
 * Writes whether the target's Animation component is playing into isPlaying. It does this once on
 * entry, or on every update until the state exits when EveryFrame is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("Verification is anim plaing")]
	public class AnimationIsPlaing : FsmStateAction
	{
		[Tooltip("The GameObject Clicked")]
		[RequiredField]
		public FsmOwnerDefault gameObject;

		[Tooltip("bool for store result")]
		[RequiredField]
        public FsmBool isPlaying;

        public FsmBool EveryFrame;


        /// <summary>
        /// Resolved once in OnEnter and reused by OnUpdate, so the target is fixed for the rest of
        /// the state.
        /// </summary>
        private GameObject go;
		
		
		public override void OnEnter()
		{
            this.go = this.Fsm.GetOwnerDefaultTarget(this.gameObject);
            this.isPlaying.Value = this.go.GetComponent<Animation>().isPlaying;
            if (!EveryFrame.Value)
            {
                base.Finish();
            }
		}

        public override void OnUpdate()
        {
            if (EveryFrame.Value)
            {
                this.isPlaying.Value = this.go.GetComponent<Animation>().isPlaying;
            }
        }
	}
}
