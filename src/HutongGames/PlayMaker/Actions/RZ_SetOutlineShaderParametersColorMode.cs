/*
 * Applies main colour, outline size, texture influence and outline colour to the materials of the
 * listed objects, optionally down their child trees, once or every frame. It takes its colours as
 * FsmColor, so there is no per-channel clamping. Each setting is applied only when its own
 * variable is set.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("FF2_Dev")]
	public class RZ_SetOutlineShaderParametersColorMode : FsmStateAction
	{
        public FsmGameObject[] objs;

        public FsmColor MainColor;
        public FsmFloat OutlineSize;
        public FsmFloat TextureInfluence;
        public FsmColor OutlineColor;
        public FsmBool everyFrame;
        public FsmBool recursive;

        public override void OnEnter()
        {
            for (int i = 0; i < objs.Length; i++)
            {
                if (recursive.Value)
                {
                    RecursiveSetParam(objs[i].Value.gameObject);
                }
                else
                {
                    SetParam(objs[i].Value.gameObject);
                }
            }
            if (!everyFrame.Value)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            for (int i = 0; i < objs.Length; i++)
            {
                if (recursive.Value)
                {
                    RecursiveSetParam(objs[i].Value.gameObject);
                }
                else
                {
                    SetParam(objs[i].Value.gameObject);
                }
            }
        }

        /// <summary>
        /// Children are handled both by the loop and inside their own recursive call, so deeper
        /// objects receive the same writes more than once.
        /// </summary>
        public void RecursiveSetParam(GameObject gameObj)
        {
            SetParam(gameObj);
            for (int i = 0; i < gameObj.transform.childCount; i++)
            {
                SetParam(gameObj.transform.GetChild(i).gameObject);
                RecursiveSetParam(gameObj.transform.GetChild(i).gameObject);
            }
        }

        public void SetParam(GameObject go)
        {
            // Only objects with a MeshRenderer are changed; objects without one are left alone.
            Renderer rend = go.GetComponent<MeshRenderer>();
            if (rend != null)
            {
                if (!MainColor.IsNone)
                {
                    go.GetComponent<Renderer>().material.color = MainColor.Value;
                }
                if (!OutlineSize.IsNone)
                {
                    go.GetComponent<Renderer>().material.SetFloat("_OutlineSize", OutlineSize.Value);
                }
                if (!TextureInfluence.IsNone)
                {
                    go.GetComponent<Renderer>().material.SetFloat("_TexInfluence", TextureInfluence.Value);
                }
                if (!OutlineColor.IsNone)
                {
                    // The colour is unpacked into a Vector4 for _OutlineColor, with its components
                    // in r, g, b, a order.
                    go.GetComponent<Renderer>().material.SetVector("_OutlineColor", new Vector4(OutlineColor.Value.r, OutlineColor.Value.g, OutlineColor.Value.b, OutlineColor.Value.a));
                }
            }
        }
    }
}
