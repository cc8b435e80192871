/*
 * Copies Vector2Value into Vector2Variable, then overrides x and/or y with whichever float
 * variables are set, and finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	public class RZ_SetVector2 : FsmStateAction
	{
        public FsmVector2 Vector2Variable;
        public FsmVector2 Vector2Value;
        public FsmFloat x;
        public FsmFloat y;
        public override void OnEnter()
		{
            Vector2Variable.Value = Vector2Value.Value;

            // Example: Vector2Value (3,4) with x set to 7 and y None stores (7,4).
            if (!x.IsNone)
            {
                Vector2Variable.Value = new Vector2(x.Value, Vector2Variable.Value.y);
            }
            if (!y.IsNone)
            {
                Vector2Variable.Value = new Vector2(Vector2Variable.Value.x, y.Value);
            }
            Finish();
        }
    }
}
