/*
 * Checks whether the owner's world Y is below minY, on entry and, while everyFrame is set, on
 * every update. Below the limit, it finishes if anotherPointIs is true and sends anotherPoint
 * otherwise. At or above the limit it does nothing.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class AN_CRE_comapreBackDirection : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmFloat minY;
        public FsmBool anotherPointIs;
        public FsmEvent anotherPoint;
        public FsmBool everyFrame;
        GameObject go;

        public override void OnEnter()
        {
            Debug.Log("asdfasdfdf");
            checkParentPos();
            if(!everyFrame.Value)
                Finish();
        }

        void checkParentPos()
        {
            // The owner is looked up again on each check, so a changed owner target is followed.
            go = Fsm.GetOwnerDefaultTarget(owner);
            if (go.transform.position.y < minY.Value)
            {
                if (anotherPointIs.Value)
                {
                    Finish();
                }
                else
                {
                    Fsm.Event(anotherPoint);
                }
            }
            else
                return;
        }
        // Code that runs every frame...
        public override void OnUpdate()
        {
            checkParentPos();
        }
    }
}
