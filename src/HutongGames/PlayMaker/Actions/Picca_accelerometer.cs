/*
 * Each frame stores the device's y acceleration in Y. Unless Stop is set, it also moves the owner
 * along its local y by 30 times that value, so 0.5 moves it 15 units.
 */
#region Usings

using System;

using UnityEngine;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;

#endregion

namespace HutongGames.PlayMaker.Actions
{
public class Picca_accelerometer : FsmStateAction
{
    public FsmFloat Y;
    public FsmBool Stop;
    public override void OnUpdate()
    {
        Y.Value = Input.acceleration.y;
        if (!Stop.Value)
            Owner.transform.Translate(new Vector3(0, Input.acceleration.y * 30, 0));
    }
}
}
