/*
 * Makes the owner's 2D collider a trigger. On the owner's grandparent, it replaces all Rigidbody2D
 * constraints with rotation freezing only and disables the ConstantForce2D.
 */
#region Usings


using UnityEngine;
using Debug = UnityEngine.Debug;

#endregion

namespace HutongGames.PlayMaker.Actions
{
public class RN_PhisicsControl : FsmStateAction
{
   
    public override void OnEnter()
    {
        Owner.GetComponent<Collider2D>().isTrigger = true;
        Owner.transform.parent.parent.GetComponent<Rigidbody2D>().constraints =    RigidbodyConstraints2D.FreezeRotation;
        Owner.transform.parent.parent.GetComponent<ConstantForce2D>().enabled = false;
        Finish();
    }
}
}
