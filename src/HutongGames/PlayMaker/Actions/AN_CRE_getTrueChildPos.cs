/*
 * Sets trueParent from the target's name by the first substring that matches, checked in the order
 * SHL, BRO, OCH and USI. Any other name falls back to OBUV. Then it finishes.
 */
using HutongGames.PlayMaker;
using System;

namespace HutongGames.PlayMaker.Actions
{
     public class AN_CRE_getTrueChildPos : FsmStateAction
    {
        [Tooltip("The GameObject to search.")]
        [RequiredField]
        public FsmOwnerDefault gameObject;

        public FsmString trueParent;

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            var name = go.name;
            
            if (name.Contains("SHL"))
                trueParent.Value = "SHLYAPI";
            else if (name.Contains("BRO"))
                trueParent.Value = "BROVI";
            else if (name.Contains("OCH"))
                trueParent.Value = "OCHKI";
            else if (name.Contains("USI"))
                trueParent.Value = "USI";
            else trueParent.Value = "OBUV";


            Finish();
        }
    }
}
