/*
 * Turns off root motion on the target's Animator if it has one, then finishes. Objects without an
 * Animator are left unchanged.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	public class RN_ChangeAnimatorPar : FsmStateAction
	{
		public FsmOwnerDefault go;
		private GameObject _go;


		public override void OnEnter()
		{
			_go = base.Fsm.GetOwnerDefaultTarget (go);
				
			if (_go.GetComponent<Animator> ()) {
				_go.GetComponent<Animator> ().applyRootMotion = false;
			}
				
			Finish ();
		}
	}
}
