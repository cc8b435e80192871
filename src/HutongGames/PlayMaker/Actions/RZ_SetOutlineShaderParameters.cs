/*
 * Writes main colour, outline size, texture influence and outline colour into the materials of the
 * listed objects, optionally down their whole child trees, once or every frame. Before use, each
 * channel value is clamped in place to the range 0 to 1. A colour group is written only when all
 * four of its variables are set, and a float only when it is set, so unset settings leave the
 * material as it was.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("FF2_Dev")]
	public class RZ_SetOutlineShaderParameters : FsmStateAction
	{
        /// <summary>
        /// Each entry must hold a GameObject; the gameObject of its Value is that object itself.
        /// </summary>
        public FsmGameObject[] objs;

		public FsmFloat A;
		public FsmFloat R;
        public FsmFloat G;
        public FsmFloat B;
        public FsmFloat OutlineSize;
        public FsmFloat TextureInfluence;
        public FsmFloat OutlineR;
        public FsmFloat OutlineG;
        public FsmFloat OutlineB;
        public FsmFloat OutlineA;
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

        public void RecursiveSetParam(GameObject gameObj)
        {
            SetParam(gameObj);
            // Each child is passed to SetParam here and again as the root of its own recursive
            // call, so descendants get the same values written more than once per pass.
            for (int i = 0; i < gameObj.transform.childCount; i++)
            {
                SetParam(gameObj.transform.GetChild(i).gameObject);
                RecursiveSetParam(gameObj.transform.GetChild(i).gameObject);
            }
        }

        public void SetParam(GameObject go)
        {
            // Only objects with a MeshRenderer are changed. Objects without one are skipped, and
            // so is the clamping.
            Renderer rend = go.GetComponent<MeshRenderer>();
            if (rend != null)
            {
                #region Valide
                // Clamping writes back into the FSM variables, so the limited value lasts for
                // later frames and for other actions that read them. Example: R set to 1.3 becomes
                // 1 and stays 1; -0.2 becomes 0.
                if (R.Value > 1.0f) { R.Value = 1.0f; }
                if (R.Value < 0.0f) { R.Value = 0.0f; }
                if (G.Value > 1.0f) { G.Value = 1.0f; }
                if (G.Value < 0.0f) { G.Value = 0.0f; }
                if (B.Value > 1.0f) { B.Value = 1.0f; }
                if (B.Value < 0.0f) { B.Value = 0.0f; }
                if (A.Value > 1.0f) { A.Value = 1.0f; }
                if (A.Value < 0.0f) { A.Value = 0.0f; }

                if (OutlineR.Value > 1.0f) { OutlineR.Value = 1.0f; }
                if (OutlineR.Value < 0.0f) { OutlineR.Value = 0.0f; }
                if (OutlineG.Value > 1.0f) { OutlineG.Value = 1.0f; }
                if (OutlineG.Value < 0.0f) { OutlineG.Value = 0.0f; }
                if (OutlineB.Value > 1.0f) { OutlineB.Value = 1.0f; }
                if (OutlineB.Value < 0.0f) { OutlineB.Value = 0.0f; }
                if (OutlineA.Value > 1.0f) { OutlineA.Value = 1.0f; }
                if (OutlineA.Value < 0.0f) { OutlineA.Value = 0.0f; }
                #endregion

                // A single None channel among R, G, B and A skips the main colour entirely.
                if (!R.IsNone && !G.IsNone && !B.IsNone && !A.IsNone)
                {
                    // Renderer.material gives this object its own material instance, so the shared
                    // material asset is left as it is.
                    go.GetComponent<Renderer>().material.color = new Color(R.Value, G.Value, B.Value, A.Value);
                }

                if (!OutlineSize.IsNone)
                {
                    go.GetComponent<Renderer>().material.SetFloat("_OutlineSize", OutlineSize.Value);
                }
                if (!TextureInfluence.IsNone)
                {
                    go.GetComponent<Renderer>().material.SetFloat("_TexInfluence", TextureInfluence.Value);
                }
                // The outline colour goes to the shader as a Vector4 in r, g, b, a order.
                if (!OutlineR.IsNone && !OutlineG.IsNone && !OutlineB.IsNone && !OutlineA.IsNone)
                {
                    go.GetComponent<Renderer>().material.SetVector("_OutlineColor", new Vector4(OutlineR.Value, OutlineG.Value, OutlineB.Value, OutlineA.Value));
                }
            }
        }
    }
}
