/*
 * Fades the colour of the renderers on a target object, or on it and all its descendants, from a
 * start colour to ToColor over about time seconds. OnEnter resolves the target, reads a start
 * colour from the hierarchy and sets the from components. Each OnUpdate then walks the object or
 * its tree. The first update only counts renderers, and later updates use that count to split the
 * duration, so currentTime is shared by every renderer.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("FF2_Dev")]
	public class RZ_SetColor : FsmStateAction
	{
        public FsmOwnerDefault GO;
        /// <summary>
        /// When true, the fade starts from the colour read from the hierarchy in OnEnter. Otherwise
        /// it starts from FromColor, which is also written to each material every frame before
        /// blending.
        /// </summary>
        public bool FromSelfColor;  
        public bool isRecursive;
        public FsmColor FromColor;
        public FsmColor ToColor;
        [HasFloatSlider(0.0f, 1.0f)]
        public FsmFloat TextureInfluence = 1f;
        public FsmFloat time;
        float fromR, fromG, fromB, fromA;
        float currentTime;
        float R, G, B, A;
        float lerpTime;
        Material material;
        Renderer renderer;
        public FsmEvent finishEvent;

        GameObject gameObject;
        int childCount;
        int updateCount;

        Color startColor;

        public override void OnEnter()
		{
            currentTime = lerpTime = 0f;
            childCount = updateCount = 0;
            // The start colour stays transparent black if no object in the tree has a material
            // with a _Color property.
            startColor = Vector4.zero;
            gameObject = Fsm.GetOwnerDefaultTarget(GO);
            RecursiveGetStartColor(gameObject);
            if (FromSelfColor)
            {
                fromR = startColor.r;
                fromG = startColor.g;
                fromB = startColor.b;
                fromA = startColor.a;
            }
            else
            {
                fromR = FromColor.Value.r;
                fromG = FromColor.Value.g;
                fromB = FromColor.Value.b;
                fromA = FromColor.Value.a;
            }
        }

        public override void OnUpdate()
        {
            // Lets SetColorByTime tell the first frame, which only tallies renderers, from the
            // fading frames that follow it.
            updateCount++;
            if (isRecursive)
            {
                RecursiveSetColorByTime(gameObject);
            }
            else
            {
                SetColorByTime(gameObject);
            }
        }


        void RecursiveSetColorByTime(GameObject go)
        {
            SetColorByTime(go);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                RecursiveSetColorByTime(go.transform.GetChild(i).gameObject);
            }
        }

        void GetStartColor(GameObject go)
        {
            if (go.GetComponent<Renderer>() && go.GetComponent<Renderer>().material && go.GetComponent<Renderer>().material.HasProperty("_Color"))
            {
                startColor = go.GetComponent<Renderer>().material.color;
            }
        }

        void RecursiveGetStartColor(GameObject go)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                RecursiveGetStartColor(go.transform.GetChild(i).gameObject);
            }
            // Read after the children, so a renderer on the object itself gives the start colour.
            GetStartColor(go);
        }

        void SetColorByTime(GameObject go)
        {
            renderer = go.GetComponent<Renderer>();
            if (renderer)
            {
                // Reading Renderer.material gives this renderer its own material instance, so the
                // fade leaves the shared material asset unchanged.
                material = renderer.material;
                if (material)
                {
                    if (updateCount == 1)
                    {
                        // After the first frame, childCount is the number of renderers with a
                        // material that the walk visited; that is one or zero when the walk is not
                        // recursive.
                        childCount++;
                    }
                    else
                    {
                        if (!material.HasProperty("_Color"))
                        {
                            material.shader = Shader.Find("BelderoUber/RGB+A/TC/Color: Silhouette Alpha");
                        }
                        if (!FromSelfColor)
                        {
                            material.color = new Color(fromR, fromG, fromB, fromA);
                        }
                        // currentTime grows by deltaTime once per renderer per frame, so dividing
                        // by time times childCount gives elapsed time over time. Example: time 2
                        // with four renderers adds 4·dt per frame against a divisor of 8, so
                        // lerpTime reaches 1 after about two seconds.
                        currentTime += Time.deltaTime;
                        lerpTime = currentTime / (time.Value * childCount);
                        R = Mathf.Lerp(fromR, ToColor.Value.r, lerpTime);
                        G = Mathf.Lerp(fromG, ToColor.Value.g, lerpTime);
                        B = Mathf.Lerp(fromB, ToColor.Value.b, lerpTime);
                        A = Mathf.Lerp(fromA, ToColor.Value.a, lerpTime);
                        material.color = new Color(R, G, B, A);
                        // Mathf.Lerp clamps its factor, so once lerpTime passes 1 the material
                        // holds ToColor exactly.
                        if (lerpTime >= 1f)
                        {
                            CustomFinish();
                        }
                    }
                }
            }
        }

        void CustomFinish()
        {
            Finish();
            if (finishEvent != null) { Fsm.Event(finishEvent); }
        }
    }
}
