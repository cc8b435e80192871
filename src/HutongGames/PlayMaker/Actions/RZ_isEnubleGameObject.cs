/*
 * Stores the target object's own active flag in isEnable, once or every frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("FF2_Dev")]
	public class RZ_isEnubleGameObject : FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault gameObject;
		public FsmBool everyFrame;
		public FsmBool isEnable;

		GameObject go;
		
		public override void OnEnter()
		{
		
			go = Fsm.GetOwnerDefaultTarget(gameObject);
			
			// activeSelf ignores parents, so it reads true for an object that is switched on under
			// an inactive parent.
			isEnable.Value = go.activeSelf;
			
			if (!everyFrame.Value)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
				isEnable.Value = go.activeSelf;
		}
	}
}
