/*
 * Scales food uniformly in x and y so that its box collider's longer side becomes index units,
 * with z scale fixed at 0.1. It then lifts the object by half its scaled height and removes the
 * collider.
 */
#region Usings

using System;

using UnityEngine;
using Debug = UnityEngine.Debug;

#endregion

namespace HutongGames.PlayMaker.Actions
{
public class RN_PAR_BoxControl : FsmStateAction
{    
    public FsmGameObject food;
    public FsmFloat index;

    public override void OnEnter()
    {
        BoxCollider col = food.Value.GetComponent<BoxCollider>();

        // Example: a 200 by 100 collider with index 50 gives scale 0.25 on x and y, and the object
        // is lifted by 100 * 0.25 / 2 = 12.5.
        if (col.size.x > col.size.y)
        {
            food.Value.transform.localScale = new Vector3(index.Value / col.size.x,index.Value / col.size.x, 0.1f);
        }
        else
        {
            food.Value.transform.localScale = new Vector3(index.Value / col.size.y, index.Value / col.size.y, 0.1f);
        }
        food.Value.transform.localPosition = new Vector3(0, col.size.y * food.Value.transform.localScale.y / 2, 0);

        UnityEngine.Object.Destroy(col);
        Finish();
    }
}
}
