/*
 * Copies Camera.main's half-height, half-width (half-height times aspect), aspect and position
 * into FSM variables, then finishes. For example, size 768 at aspect 1.5 gives XSize 1152.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Camera")]
	public class GetMainCameraParam : FsmStateAction
	{
		public FsmFloat XSize;
		public FsmFloat YSize;
		public FsmFloat aspect;
		public FsmVector3 Pos;

		public override void OnEnter()
		{
			Camera tmpCam = Camera.main;

			XSize.Value = tmpCam.orthographicSize * tmpCam.aspect;
			YSize.Value = tmpCam.orthographicSize;
			aspect.Value = tmpCam.aspect;
			Pos.Value = tmpCam.gameObject.transform.position;
			Finish();
		}
	}

}
