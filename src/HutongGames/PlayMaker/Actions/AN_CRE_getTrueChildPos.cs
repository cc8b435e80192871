using HutongGames.PlayMaker;
using System;

namespace HutongGames.PlayMaker.Actions
{
     /// <summary>
     /// Maps an item's name to the name of its holder group by name fragment.
     /// </summary>
     public class AN_CRE_getTrueChildPos : FsmStateAction
    {
        [Tooltip("The GameObject to search.")]
        [RequiredField]
        public FsmOwnerDefault gameObject;

        public FsmString trueParent;

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            var x = go.name;
            
            if (x.Contains("SHL"))
                trueParent.Value = "SHLYAPI";
            else if (x.Contains("BRO"))
                trueParent.Value = "BROVI";
            else if (x.Contains("OCH"))
                trueParent.Value = "OCHKI";
            else if (x.Contains("USI"))
                trueParent.Value = "USI";
            else trueParent.Value = "OBUV";


            Finish();
        }
    }
}
