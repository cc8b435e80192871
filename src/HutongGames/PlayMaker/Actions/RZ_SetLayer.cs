/*
 * Sets the layer of each listed object, and of all its descendants when isRecursive is on, once on
 * entry or again on every frame while everyFrame is true.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("Recursive sets a Game Object's Layer.")]
	public class RZ_SetLayer : FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault[] gameObject;
		[UIHint(UIHint.Layer)]
		public int layer;
		public FsmBool isRecursive;
        public FsmBool everyFrame;

        GameObject GO;

        public override void OnEnter()
		{
            for(int i = 0; i < gameObject.Length; i++)
            {
                GO = Fsm.GetOwnerDefaultTarget(gameObject[i]);
                DoSetLayer(GO);
                
                // The recursive pass sets the root again before descending, so the root gets the
                // same layer twice.
                if (isRecursive.Value)
                {
                    RecursiveDoSetLayer(GO);
                }
            }
                // Without everyFrame the action ends after this single pass, and OnUpdate does not
                // run.
                if (!everyFrame.Value)
                {
                    Finish();
                }
		}

        public override void OnUpdate()
        {
            for(int i = 0; i < gameObject.Length; i++)
            {
                GO = Fsm.GetOwnerDefaultTarget(gameObject[i]);
                DoSetLayer(GO);
                
                if (isRecursive.Value)
                {
                    RecursiveDoSetLayer(GO);
                }
            }
        }

        void DoSetLayer(GameObject go)
        {
            go.layer = layer;
        }

        void RecursiveDoSetLayer(GameObject go)
        {
            DoSetLayer(go);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                RecursiveDoSetLayer(go.transform.GetChild(i).gameObject);
            }
        }

	}
}
