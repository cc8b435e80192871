/*
 * Each frame measures how far the point (mouseX, mouseY) lies from the infinite line through
 * point1 and point2 in the XY plane. It sends GoodDistance when the point is closer than
 * needDistance while Good is true, and BadDistance when it is farther while Good is false. It
 * never finishes on its own.
 */
#region Usings

using System;

using UnityEngine;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;

#endregion

namespace HutongGames.PlayMaker.Actions
{
public class PiccaDistTuPunktir : FsmStateAction
{
    public FsmFloat mouseX, mouseY, needDistance;
    public FsmVector3 point1, point2;

    public FsmEvent BadDistance, GoodDistance;

    public FsmBool Good;
    public override void OnUpdate()
    {
        // Example: point1 (0,0) and point2 (10,0) give i = -10, j = 0 and k = 0, so the distance
        // is |mouseY|.
        float i = point1.Value.x - point2.Value.x;
        float j = -(point1.Value.y - point2.Value.y);
        float k = -(-point2.Value.x * (point1.Value.y - point2.Value.y) - -point2.Value.y * (point1.Value.x - point2.Value.x));
        float distance = (Mathf.Abs(i * mouseY.Value + j * mouseX.Value + k)) / (Mathf.Sqrt(i * i + j * j));
        if (distance < needDistance.Value && Good.Value)
            Fsm.Event(GoodDistance);
        if (distance > needDistance.Value && !Good.Value)
            Fsm.Event(BadDistance);
    }
}
}
