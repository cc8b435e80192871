namespace HutongGames.PlayMaker.Actions
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Draws random integers until the result differs from except, unless the range holds only one value.
    /// </summary>
    [ActionCategory("FF2_Custom")]
    [Tooltip("Sets an Integer Variable to a random value between Min/Max except some value.")]
    public class RZ_RandIntWithParams : FsmStateAction
    {
        [Tooltip("Should the Max value be included in the possible results?")]
        public bool inclusiveMax;
        [RequiredField]
        public FsmInt max;
        [RequiredField]
        public FsmInt min;
        [RequiredField, UIHint(UIHint.Variable)]
        public FsmInt storeResult;
        public FsmInt except;
        public FsmBool on;

        public override void OnEnter()
        {
            if(on.Value)
            {
                // A range of one value keeps that value, even when it is except.
                do
                {
                    // Random.Range with ints excludes its upper bound, so max + 1 is passed to
                    // include max.
                    storeResult.Value = this.inclusiveMax ? UnityEngine.Random.Range(this.min.Value, this.max.Value + 1) : UnityEngine.Random.Range(this.min.Value, this.max.Value);
                }while (storeResult.Value == except.Value && Mathf.Abs((this.inclusiveMax ? this.max.Value + 1 : this.max.Value) - this.min.Value) > 1);
            }
            base.Finish();
        }

        /// <summary>
        /// Only range, result and inclusiveMax are reset; except and on keep their values.
        /// </summary>
        public override void Reset()
        {
            this.min = 0;
            this.max = 100;
            this.storeResult = null;
            this.inclusiveMax = false;
        }
    }
}
