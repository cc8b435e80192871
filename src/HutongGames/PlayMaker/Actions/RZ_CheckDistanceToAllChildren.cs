/*
 * Reports whether every child of parent is at least permissibleDistance from fromObj, measured in
 * the XY plane, once or every frame. A parent without children gives true.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("FF2_Garrovex")]
	public class RZ_CheckDistanceToAllChildren : FsmStateAction {
		public FsmOwnerDefault fromObj;

		public FsmGameObject parent;

		public FsmFloat permissibleDistance;

		public FsmBool everyFrame = false;

		public FsmBool storeResult;

		private Transform _from;

		private Transform _parent;

		public override void OnEnter() {
			_from = base.Fsm.GetOwnerDefaultTarget(fromObj).transform;
			_parent = parent.Value.transform;
			CheckDistanceToAll();
			if (!everyFrame.Value) {
				Finish();
			}
		}

		public override void OnUpdate() {
			CheckDistanceToAll();
		}

		/// <summary>
		/// Starts at true and stops at the first child that is too close.
		/// </summary>
		private void CheckDistanceToAll() {
			storeResult.Value = true;
			for (int i = 0; i < _parent.childCount; i++) {
				if (!CheckDistance(_from.position, _parent.GetChild(i).position)) {
					storeResult.Value = false;
					break;
				}
			}
		}

		/// <summary>
		/// z is ignored. From (0,0) to (3,4) the distance is 5, which passes with
		/// permissibleDistance 5 and fails with 6.
		/// </summary>
		private bool CheckDistance(Vector3 from, Vector3 to) {
			float distance = Mathf.Sqrt(Mathf.Pow(to.x - from.x, 2f) + Mathf.Pow(to.y - from.y, 2f));
			if (distance < permissibleDistance.Value) {
				return false;
			}
			return true;
		}
	}
}
