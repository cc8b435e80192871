/*
 * Moves the contents of the owner's children, from index startIndex through endIndex inclusive,
 * under dresParent. Each direct child of those children is reparented. A child named OBUV is
 * handled differently: the children of its first child are moved instead, until that first child
 * is empty.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class AN_CRE_dressChooser : FsmStateAction
    {

        public FsmOwnerDefault owner;
        public FsmGameObject dresParent;
        public FsmInt startIndex;
        public FsmInt endIndex;
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The Array Variable to use.")]
        public FsmArray listTrans;

        private GameObject _go;

        public override void OnEnter()
        {
            _go = Fsm.GetOwnerDefaultTarget(owner);
            reParent();
        }

        void reParent()
        {
            for (int j = startIndex.Value; j <= endIndex.Value; j++)
            {
                Transform t;
                t = _go.transform.GetChild(j);
            
                // Reparenting takes child 0 out of t, so repeatedly moving child 0 drains it, and
                // the loop stops once it is empty.
                while(t.childCount > 0)
                {

                    if (t.name == "OBUV")
                    {
                        // Once the footwear holder is empty, the loop moves on to the next index.
                        if(t.GetChild(0).childCount == 0)
                        {
                            break;
                        }
                        t.GetChild(0).GetChild(0).SetParent(dresParent.Value.transform);
                    }
                    else
                        t.GetChild(0).SetParent(dresParent.Value.transform);
                    
                }
       
            }
            Finish();
        }
    }
}
