/*
 * Walks down the target's hierarchy one level for each entry in childIndexes, stores the object it
 * reaches in store and then finishes. At each level it takes the child at that index, wrapped by
 * the current child count. If any level has no children, it sends NoChild and stores null. An
 * empty index array stores the starting object itself.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("Gets the Child of a GameObject by Index.\n" +
             "E.g., O to get the first child. " +
             "HINT: Use this with an integer variable to iterate through children.")]
    public class AN_CRE_CHILDNUMNUM : FsmStateAction
    {
        [Tooltip("The GameObject to search.")]
        [RequiredField]
        public FsmOwnerDefault gameObject;

        [Tooltip("The index of the child to find.")]
        [RequiredField]
        public FsmInt[] childIndexes;

        [Tooltip("Store the child in a GameObject variable.")]
        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmGameObject store;

        public FsmEvent NoChild;
        public override void OnEnter()
        {
            store.Value = DoGetChildNum(Fsm.GetOwnerDefaultTarget(gameObject));
            Finish();
        }

        GameObject DoGetChildNum(GameObject go)
        {
            foreach(FsmInt childIndex in childIndexes)
            {
                if (go.transform.childCount == 0)
                {
                    Fsm.Event(NoChild);
                    Finish();
                    return null;
                }

                // The modulo wraps indexes past the end, so index 5 with 3 children picks child 2.
                go = go.transform.GetChild(childIndex.Value % go.transform.childCount).gameObject;
            }
            return go;
        }
    }
}
