/*
 * Turns the global FF2/backgroundSound object on or off according to OnOff, but only when that
 * object exists and FF2/MusicEnubled is true. Otherwise it changes nothing, and in every case it
 * finishes at once.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class BackgroundSoundControl : FsmStateAction
    {
        public Status OnOff;

        public override void OnEnter()
        {
            if (((FsmVariables.GlobalVariables.GetFsmGameObject("FF2/backgroundSound").Value != null) && FsmVariables.GlobalVariables.GetFsmBool("FF2/MusicEnubled").Value))
            {
                if (this.OnOff == Status.OFF)
                {
                   FsmVariables.GlobalVariables.GetFsmGameObject("FF2/backgroundSound").Value.SetActive(false);
                }
                else
                {
                    FsmVariables.GlobalVariables.GetFsmGameObject("FF2/backgroundSound").Value.SetActive(true);
                }
            }
            this.Finish();



        }
    }
}
