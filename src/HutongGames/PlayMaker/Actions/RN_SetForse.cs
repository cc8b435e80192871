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
        GameObject g = Fsm.GetOwnerDefaultTarget(go).gameObject;

        ConstantForce2D f;
        // Does nothing without a ConstantForce2D. An axis set to None keeps its current force.
        if((f=g.GetComponent<ConstantForce2D>())!=null)
        {
            if (!x.IsNone) f.force = new Vector2(x.Value, f.force.y);
            if (!y.IsNone) f.force = new Vector2(f.force.x, y.Value);
        }
    }
}
}
