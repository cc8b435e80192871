/*
 * Sets the alpha of the MeshRenderer material colour on the owner object, and optionally on all
 * its descendants, either once or every frame. The alpha is clamped to 0..1 and written back to
 * its variable on entry, and the transform found there is reused by OnUpdate.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	public class RM_SetAlpha : FsmStateAction {
		public FsmOwnerDefault owner;

		public FsmFloat alpha;

		public FsmBool isRecursive = true;

		public FsmBool everyFrame;

		private Transform tr;

		public override void OnEnter() {
			GameObject go = base.Fsm.GetOwnerDefaultTarget(owner);
			tr = go ? go.transform : null;
			// With no target the action ends at once, and OnUpdate never runs.
			if (!tr) {
				Finish();
				return;
			}
			// Clamping happens only here, so changes to alpha while running every frame are not
			// clamped.
			if (alpha.Value > 1f) {
				alpha.Value = 1f;
			}
			if (alpha.Value < 0f) {
				alpha.Value = 0f;
			}
			if (isRecursive.Value) {
				RecursiveSetAlpha(tr);
			} else {
				SetAlpha(tr);
			}
			if (!everyFrame.Value) {
				Finish();
			}
		}

		public override void OnUpdate() {
			if (isRecursive.Value) {
				RecursiveSetAlpha(tr);
			} else {
				SetAlpha(tr);
			}
		}

		private void SetAlpha(Transform trans) {
			MeshRenderer meshRenderer = trans.GetComponent<MeshRenderer>();
			// Materials without a _Color property are left alone.
			if (meshRenderer != null && meshRenderer.material.HasProperty("_Color")) {
				Color color = meshRenderer.material.color;
				color.a = alpha.Value;
				meshRenderer.material.color = color;
			}
		}

		/// <summary>
		/// Each child is set directly and then again as the root of its own recursive call.
		/// </summary>
		public void RecursiveSetAlpha(Transform trans) {
			SetAlpha(trans);
			for (int i = 0; i < trans.childCount; i++) {
				SetAlpha(trans.GetChild(i));
				RecursiveSetAlpha(trans.GetChild(i));
			}
		}
	}
}
