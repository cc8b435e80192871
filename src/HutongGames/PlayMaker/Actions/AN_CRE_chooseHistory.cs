/*
 * Holds a GameObject field and a private array, and overrides no callbacks.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class AN_CRE_chooseHistory : FsmStateAction
    {
       public FsmGameObject go;

        FsmArray chooseList;
    }
}
