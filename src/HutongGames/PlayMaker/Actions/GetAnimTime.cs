/*
 * Reads the playback time of a named clip on the target's Animation component into time. The value
 * is in seconds, or as normalized time from 0 at the start to 1 at the end. It reads once on
 * entry, or on every update when everyFrame is set, and DoSetAnimationTime does the reading for
 * both.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("Sets the current Time of an Animation, Normalize time means 0 (start) to 1 (end); useful if you don't care about the exact time. Check Every Frame to update the time continuosly.")]
    public class GetAnimTime : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Animation))]
        public FsmOwnerDefault gameObject;
        [RequiredField]
        [UIHint(UIHint.Animation)]
        public FsmString animName;
        public FsmFloat time;
        public bool normalized;
        public bool everyFrame;
        /// <summary>
        /// Editor defaults: every field is cleared, so time reads in seconds and the action
        /// finishes after a single read unless changed.
        /// </summary>
        public override void Reset()
        {
            gameObject = null;
            animName = null;
            time = null;
            normalized = false;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            // Resolves the target by hand: the owner for UseOwner, otherwise the GameObject
            // variable, which may hold null.
            DoSetAnimationTime(gameObject.OwnerOption == OwnerDefaultOption.UseOwner ? Owner : gameObject.GameObject.Value);
            if (!everyFrame)
                Finish();
        }

        public override void OnUpdate()
        {
            DoSetAnimationTime(gameObject.OwnerOption == OwnerDefaultOption.UseOwner ? Owner : gameObject.GameObject.Value);
        }

        void DoSetAnimationTime(GameObject go)
        {
            // A missing object, Animation component or named clip each leaves time unchanged; the
            // last two also log a warning.
            if (go == null)
            {
                return;
            }
            
            if (go.GetComponent<Animation>() == null)
            {
                LogWarning("Missing animation component: " + go.name);
                return;
            }

            AnimationState anim = go.GetComponent<Animation>()[animName.Value];
            
            if (anim == null)
            {
                LogWarning("Missing animation: " + animName.Value);
                return;
            }
			
			// Example: half a second into a 2-second clip gives 0.25 when normalized and 0.5
			// otherwise.
			if (normalized)
			{
				time.Value = anim.normalizedTime;	
			}
			else
			{
				time.Value = anim.time;
			}
        }
    }
}
