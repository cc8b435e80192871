using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("FF2_Custom")]
    public class RZ_ResetPlayingAnimation : FsmStateAction
	{
        public FsmOwnerDefault[] gameObject;
    
        public override void OnEnter()
        {
            // Each target is looked up through the owner-default rules, so an entry left on Owner
            // resets the owner itself.
            for(int c = 0; c < gameObject.Length; c++)
			{
        	    GameObject g = Fsm.GetOwnerDefaultTarget(gameObject[c]);                  
                ResetAnimation(g);     
            }              
            Finish();
        }
        
        /// <summary>
        /// Rewinds every playing clip to frame 0 and applies that pose once, leaving the clip
        /// disabled.
        /// </summary>
        public void ResetAnimation(GameObject go)
        {
            // Objects without an Animation component are skipped.
            if (go.GetComponent<Animation>() != null)
            {
                Animation anim;
                anim = go.GetComponent<Animation>();

                foreach (AnimationState state in anim)
                {
                    string tempString = state.name;
                    if (anim.IsPlaying(tempString))
                    {
                        anim[tempString].time = 0; // Устанавливаем старт проигрывания анимации с самого основания
                        anim[tempString].enabled = true;
                        anim.Sample(); //Устанавливаем предварительный просмотр (сэмпл таймингов конкретно в этом кадре)
                        anim[tempString].enabled = false; // выключает, блокирует веса анимации при применении к данной маске кости, https://docs.unity3d.com/ScriptReference/AnimationState-enabled.html
                    }
                }
            }
        }
    }
}
