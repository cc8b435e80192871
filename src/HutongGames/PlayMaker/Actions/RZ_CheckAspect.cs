/*
 * Sorts the main camera's aspect ratio into one of three buckets, stores the bucket's name, sends
 * the matching event if one is assigned, and finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("FF2_Garrovex")]
	public class RZ_CheckAspect : FsmStateAction {
		public FsmEvent _16on9;

		public FsmEvent _4on3;

		public FsmEvent _3on2;

		public FsmString saveAspectName;

		/// <summary>
		/// Marks the output as a variable slot by default.
		/// </summary>
		public RZ_CheckAspect() {
			saveAspectName = new FsmString { UseVariable = true };
		}

		public override void OnEnter() {
			float aspect = Camera.main.aspect;
			// 1920 / 1080 ≈ 1.78 falls here; 3:2 = 1.5 goes to the next branch; 4:3 ≈ 1.33 goes to
			// the last.
			if (aspect >= 1.7f) {
				saveAspectName.Value = "16on9";
				if (_16on9 != null) {
					base.Fsm.Event(_16on9);
				}
			} else if (aspect >= 1.49f) {
				saveAspectName.Value = "3on2";
				if (_3on2 != null) {
					base.Fsm.Event(_3on2);
				}
			} else {
				saveAspectName.Value = "4on3";
				if (_4on3 != null) {
					base.Fsm.Event(_4on3);
				}
			}
			Finish();
		}
	}
}
