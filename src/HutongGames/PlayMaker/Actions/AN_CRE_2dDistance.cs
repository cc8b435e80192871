/*
 * Computes the distance between vec1 and vec2 using only their X and Y, stores it in result and
 * finishes on the first update; for example, (0,0,9) and (3,4,0) give 5.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class AN_CRE_2dDistance : FsmStateAction
    {
        public FsmVector3 vec1;
        public FsmVector3 vec2;
        public FsmFloat result;

        public override void OnEnter()
        {
           
        }

        // Code that runs every frame...
        public override void OnUpdate()
        {
            
            result.Value = Vector2.Distance(new Vector2(vec1.Value.x, vec1.Value.y), new Vector2(vec2.Value.x, vec2.Value.y));
            Finish();
        }
    }
}
