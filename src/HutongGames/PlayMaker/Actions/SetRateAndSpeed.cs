/*
 * While the state is active, copies emissionRate and size onto the owner's ParticleSystem every
 * frame. The component is looked up once on entry, and the action never calls Finish, so it runs
 * until the state exits.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
 
	[ActionCategory("Extras")]
	[Tooltip("Sets emission rate for a running particle system")]
	public class SetRateAndSpeed : FsmStateAction
	{
        [Tooltip("The GameObject to apply the particle emission rate/ title.")]
        public FsmOwnerDefault gameObject;
		public FsmFloat emissionRate;
        public FsmFloat size;

        private ParticleSystem part;

        public override void OnEnter()
		{ part = Fsm.GetOwnerDefaultTarget(gameObject).GetComponent<ParticleSystem>();
		}
        public override void OnUpdate()
        {
            part.emissionRate = emissionRate.Value;
        part.startSize = size.Value;
        }
     }
}
