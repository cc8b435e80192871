using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
	/// <summary>
	/// Copies the colour's four channels into separate float variables on entry.
	/// </summary>
	public class RZ_ConvertColorToFloat : FsmStateAction {
		[ActionSection("Input color")]
		public FsmColor Color;

		[ActionSection("Output float")]
		public FsmFloat R;

		public FsmFloat G;

		public FsmFloat B;

		public FsmFloat A;

		public RZ_ConvertColorToFloat() {
			FsmFloat fsmFloat = new FsmFloat();
			fsmFloat.UseVariable = true;
			R = fsmFloat;
			fsmFloat = new FsmFloat();
			fsmFloat.UseVariable = true;
			G = fsmFloat;
			fsmFloat = new FsmFloat();
			fsmFloat.UseVariable = true;
			B = fsmFloat;
			fsmFloat = new FsmFloat();
			fsmFloat.UseVariable = true;
			A = fsmFloat;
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
