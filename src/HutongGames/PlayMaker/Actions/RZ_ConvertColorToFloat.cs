/*
 * Copies the four channels of a colour into four float variables once, then finishes.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	public class RZ_ConvertColorToFloat : FsmStateAction {
		[ActionSection("Input color")]
		public FsmColor Color;

		[ActionSection("Output float")]
		public FsmFloat R;

		public FsmFloat G;

		public FsmFloat B;

		public FsmFloat A;

		/// <summary>
		/// Marks each output as a variable slot by default.
		/// </summary>
		public RZ_ConvertColorToFloat() {
			R = new FsmFloat { UseVariable = true };
			G = new FsmFloat { UseVariable = true };
			B = new FsmFloat { UseVariable = true };
			A = new FsmFloat { UseVariable = true };
		}

		public override void OnEnter() {
			R.Value = Color.Value.r;
			G.Value = Color.Value.g;
			B.Value = Color.Value.b;
			A.Value = Color.Value.a;
			Finish();
		}
	}
}
