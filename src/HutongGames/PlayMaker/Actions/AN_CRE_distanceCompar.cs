/*
 * Watches the owner's Y position and checks it on every fifth update. It sends events to the Hand
 * target that alternate between a detected move and a standstill. A move sends posChanged, plays
 * clip at the main camera's position and then waits for a check where Y has not changed. That
 * check sends posNotChanged and starts watching for the next move.
 */
using Beldero.Utils;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class AN_CRE_distanceCompar : FsmStateAction
    {

        #region Public Fields
        public FsmOwnerDefault owner;
        public FsmEventTarget Hand;
        public FsmEvent posChanged;
        public FsmEvent posNotChanged;

        [TitleAttribute("Audio Clip")]
        [RequiredField]
        [ObjectType(typeof(AudioClip))]
        public FsmObject clip;

        [HasFloatSlider(0f, 1f)]
        public FsmFloat volume = 1;

        public FsmFloat speed = 1;

        public FsmBool loop = false;

        public FsmBool waitForEnd = false;

        #endregion

        #region Private Fields
        AudioSource audioSource;
        GameObject _go;
        /// <summary>
        /// True while waiting for Y to move, false while waiting for it to settle.
        /// </summary>
        bool canTake;
        int count = 0;
        Vector3 pos;
        #endregion

        void DoPlaySound()
        {
            var sound = this.clip.Value as AudioClip;
            if(sound == null)
            {
                LogWarning("Missing Audio Clip!");
                return;
            }
            
            audioSource = Beldero.Utils.Audio.PlaySound(sound, volume.Value, speed.Value, false, loop.Value);
        
            if(audioSource)
                audioSource.transform.position = Camera.main.transform.position;
        }

        public override void OnEnter()
        {
            canTake = true;
            _go = Fsm.GetOwnerDefaultTarget(owner);
            pos = _go.transform.position;
            Debug.Log(_go.transform.position.y);
        }

        public override void OnUpdate()
        {
            count++;
            // count runs from 1 to 5 and is reset to zero after each comparison, so only one
            // update in five compares positions.
            if (count < 5) return;
            if (canTake)
            {
                if (pos.y != _go.transform.position.y)
                {
                    Debug.Log(_go.transform.position.y + " " + pos.y);
                    pos = _go.transform.position;
                    Fsm.Event(Hand, posChanged);
                    DoPlaySound();
                    canTake = false;
                }
            }
            else
            {
                if (pos.y == _go.transform.position.y)
                {
                    pos = _go.transform.position;
                    Fsm.Event(Hand, posNotChanged);
                    canTake = true;
                }
                // The reference is refreshed on every settle check, so each check compares with
                // the position from five updates earlier.
                pos = _go.transform.position;

            }
            count = 0;
        }
    }
}
