/*
 * Destroys every child of the target object and then finishes at once; an object with no children
 * is left as it is.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("Verification is anim plaing")]
    public class DestroyAllChildrenGO : FsmStateAction
    {
        public FsmOwnerDefault gameObject;

        public override void OnEnter()
        {
            GameObject go = this.Fsm.GetOwnerDefaultTarget(this.gameObject);

            int childCount = go.transform.childCount;

            if (childCount > 0)
            {
                // Object.Destroy is deferred to the end of the frame, so childCount and the
                // indices stay valid for the whole loop.
                for (int i = childCount - 1; i >= 0; i--)
                {
                    GameObject child = go.transform.GetChild(i).gameObject;
                    UnityEngine.Object.Destroy(child);
                }
            }

            base.Finish();
        }
    }
}
