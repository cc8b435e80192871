/*
 * Blanks every listed variable, then finishes in the same frame: ints and floats go to 0, strings
 * to empty, and GameObject references to null.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class RZ_ResetGlobalVariables : FsmStateAction {
        public FsmInt[] intVariable;
        public FsmFloat[] floatVariable;
        public FsmString[] stringVariable;
        public FsmGameObject[] gameobjectVariable;

        public override void OnEnter()
        {
            // Each array must be set, since its Length is read. An empty array is skipped, and
            // every entry in a non-empty one must be non-null because it is written through.
            if (intVariable.Length > 0)
            {
                foreach (FsmInt j in intVariable)
                {
                    j.Value = 0; 
                }
            }

            if (floatVariable.Length > 0)
            {
                foreach (FsmFloat j in floatVariable)
                {
                    j.Value = 0; 
                }
            }

            if (stringVariable.Length > 0)
            {
                foreach (FsmString j in stringVariable)
                {
                    j.Value = string.Empty;                     
                }
            }

            if (gameobjectVariable.Length > 0)
            {
                foreach (FsmGameObject j in gameobjectVariable)
                {
                    j.Value = null;               
                }
            }
            Finish();
        }



    }
}
