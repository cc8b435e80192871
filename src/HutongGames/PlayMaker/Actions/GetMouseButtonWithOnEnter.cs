/*
 * Keeps storeResult equal to InputMT.GetMouseButton for the chosen button from the state's first
 * frame through every update. It never finishes on its own.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	public class GetMouseButtonWithOnEnter : FsmStateAction
	{
		[RequiredField]
		public MouseButton button;
		[UIHint(UIHint.Variable)]
		[RequiredField]
		public FsmBool storeResult;

		public override void Reset()
		{
			this.button = MouseButton.Left;
			this.storeResult = null;
		}

		public override void OnEnter()
		{
            this.storeResult.Value = InputMT.GetMouseButton((int)this.button);
		}

		public override void OnUpdate()
		{
            this.storeResult.Value = InputMT.GetMouseButton((int)this.button);
		}
	}
}
