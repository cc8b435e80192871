/*
 * Switches the owner's material to an HSV colour shader looked up by name. It then sets the
 * material's _H float to a random value from 0 to 1, giving the object a random hue.
 */
#region Usings

using System;

using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

#endregion

namespace HutongGames.PlayMaker.Actions
{
public class RN_PAR_BoxColor : FsmStateAction
{   
    public FsmOwnerDefault gameObject;

    public override void OnEnter()
    {
        GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
        
        go.GetComponent<MeshRenderer>().material.shader = Shader.Find("BelderoUber/RGB+A/TC/Color: HSV");
        go.GetComponent<MeshRenderer>().material.SetFloat("_H", Random.Range(0f, 1f));

        Finish();
    }
}
}
