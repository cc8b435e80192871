/*
 * Finds the slot that matches the item held under underFG and stores it in dressParent. The slots
 * are the children of the last child of the owner's first child. The held item's name is checked
 * against the first three characters of each slot's name, and a name containing boot selects the
 * last slot. If underFG has no children, it sends noChild.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class AN_CRE_getDresControl : FsmStateAction
    {
        public FsmOwnerDefault owner;
        GameObject _go;
        public FsmGameObject dressParent;
        public FsmGameObject underFG;
        public FsmEvent noChild;

        public override void OnEnter()
        {
            _go = Fsm.GetOwnerDefaultTarget(owner);
            GameObject dresSet = _go.transform.GetChild(0).GetChild(_go.transform.GetChild(0).childCount - 1).gameObject;

            string shortName;

            for (int i = 0; i < dresSet.transform.childCount; i++)
            {

                // Substring(0, 3) requires every slot name to be at least three characters long.
                shortName = dresSet.transform.GetChild(i).name.Substring(0, 3);

                if (underFG.Value.transform.childCount == 0)
                {
                    Fsm.Event(noChild);
                    return;
                }

                if (underFG.Value.transform.GetChild(0).GetChild(0).name.Contains("boot"))
                {
                    dressParent.Value = dresSet.transform.GetChild(dresSet.transform.childCount - 1).gameObject;
                    Finish();
                }

                else if (underFG.Value.transform.GetChild(0).GetChild(0).name.Contains(shortName))
                {
                    dressParent.Value = dresSet.transform.GetChild(i).gameObject;
                    Finish();
                }
            }
        }
    }
}
