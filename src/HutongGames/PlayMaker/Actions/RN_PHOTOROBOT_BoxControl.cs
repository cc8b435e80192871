/*
 * If the owner has a BoxCollider, this sets the collider's center x to the negative of the owner's
 * local x and keeps its y and z. The box is shifted back by the owner's horizontal offset from its
 * parent, then the action finishes.
 */
#region Usings


using UnityEngine;
using Debug = UnityEngine.Debug;

#endregion

namespace HutongGames.PlayMaker.Actions
{
public class RN_PHOTOROBOT_BoxControl : FsmStateAction
{
    public FsmFloat finishX;
    public FsmFloat startX;

    private BoxCollider box;

    public override void OnEnter()
    {       
        // The assignment doubles as the test, because Unity's bool conversion is false when
        // GetComponent finds no BoxCollider.
        if (box = Owner.GetComponent<BoxCollider>())
        {
            if (startX.Value < finishX.Value)
            {
                box.center = new Vector3(-Owner.transform.localPosition.x , box.center.y, box.center.z);
            }
            else
            {
                box.center = new Vector3(-Owner.transform.localPosition.x, box.center.y, box.center.z);
            }
        }
        Finish();
    }
}
}
