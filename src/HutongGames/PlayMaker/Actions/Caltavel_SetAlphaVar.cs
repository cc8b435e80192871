/*
 * Writes one alpha value into the material colour of every object in objs, once on entry or on
 * every update when everyFrame is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	public class Caltavel_SetAlphaVar : FsmStateAction
	{
		public FsmGameObject[] objs;
        public FsmFloat alpha;
		public FsmBool everyFrame;
		


		public override void OnEnter()
		{			
			SetAlpha();
			if (!this.everyFrame.Value)
			{
				base.Finish();
			}
		}
		
		public override void OnUpdate()
		{
			SetAlpha();
		}

		public void SetAlpha()
		{
            // The clamp is written back into the shared variable, so an input of 1.3 leaves alpha
            // at 1 for any later reader as well.
            if (this.alpha.Value > 1f) {
                this.alpha.Value = 1f;
            }
            if (this.alpha.Value < 0f) {
                this.alpha.Value = 0f;
            }
            for (int index = 0; index < this.objs.Length; index++) {
                GameObject go = this.objs[index].Value;
                Color color = go.GetComponent<Renderer>().material.color;
                color.a = alpha.Value;
                go.GetComponent<Renderer>().material.color = color;
            }
		}
    }
}
