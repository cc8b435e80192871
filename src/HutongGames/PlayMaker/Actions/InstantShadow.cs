/*
 * Spawns one copy of a template object per state entry and lays the copies out in rows. Each copy
 * is placed at StartPosition, parented under the target, given scale as its local scale,
 * activated, and named from NeededNum minus Counter. StartPosition then moves right by Distance.
 * The shared StartPosition and isSdvig variables carry the layout from one entry to the next, so
 * repeated entries continue the same row.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("Verification Correct Number Click")]
    public class InstantShadow : FsmStateAction {

        [RequiredField]
        [Tooltip("The GameObject With All Other GObjs")]
        public FsmOwnerDefault gameObject;

        public FsmGameObject GOForInstantiate;
        public FsmInt NeededNum;
        public FsmInt Counter;
        public FsmVector3 StartPosition;
        public FsmVector3 scale;
        public FsmFloat Distance;

        public FsmBool isSdvig = false;

        public override void OnEnter()
        {
            GameObject template = GOForInstantiate.Value;
            GameObject go = this.Fsm.GetOwnerDefaultTarget(this.gameObject);
            GameObject shadow = UnityEngine.Object.Instantiate(template);
            shadow.transform.position = StartPosition.Value;
            shadow.name = string.Empty + (NeededNum.Value - Counter.Value) + "thShadow";
            shadow.transform.parent = go.transform;
            shadow.transform.localScale = scale.Value;
            shadow.SetActive(true);
            StartPosition.Value += new Vector3(Distance.Value, 0f, 0f);

            // For more than three items, this happens once, when Counter first drops below
            // NeededNum / 2 + 1. The next row then starts one Distance lower and (NeededNum - 1) /
            // 2 + 1 spacings back, in integer division. Example: NeededNum 5 wraps when Counter is
            // below 3 and steps back 3 spacings.
            if ((NeededNum.Value > 3) && (Counter.Value < NeededNum.Value / 2 + 1) && !isSdvig.Value)
            {
                StartPosition.Value -= new Vector3(Distance.Value * ((NeededNum.Value - 1) / 2 + 1), Distance.Value, 0f);
                isSdvig.Value = true;
            }
            
            Finish();
        }
    }
}
