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
                ResetAnimation(Fsm.GetOwnerDefaultTarget(gameObject[c]));     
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
                    string clipName = state.name;
                    if (anim.IsPlaying(clipName))
                    {
                        anim[clipName].time = 0; // Устанавливаем старт проигрывания анимации с самого основания
                        anim[clipName].enabled = true;
                        anim.Sample(); //Устанавливаем предварительный просмотр (сэмпл таймингов конкретно в этом кадре)
                        anim[clipName].enabled = false; // выключает, блокирует веса анимации при применении к данной маске кости, https://docs.unity3d.com/ScriptReference/AnimationState-enabled.html
                    }
                }
            }
        }
    }
}
