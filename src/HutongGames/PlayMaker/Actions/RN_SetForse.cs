/*
 * Sets the x and/or y of the target's ConstantForce2D force. An axis left as None keeps its
 * current value, and a target without a ConstantForce2D is left unchanged.
 */
#region Usings


using UnityEngine;
using Debug = UnityEngine.Debug;

#endregion

namespace HutongGames.PlayMaker.Actions
{
public class RN_SetForse : FsmStateAction
{
    public FsmOwnerDefault go;
    public FsmFloat x;
    public FsmFloat y;
    // code that runs on entering the state.
    public override void OnEnter()
    {
        GameObject target = Fsm.GetOwnerDefaultTarget(go).gameObject;

        ConstantForce2D constantForce;
        if((constantForce=target.GetComponent<ConstantForce2D>())!=null)
        {
            if (!x.IsNone) constantForce.force = new Vector2(x.Value, constantForce.force.y);
            if (!y.IsNone) constantForce.force = new Vector2(constantForce.force.x, y.Value);
        }
    }
}
}
