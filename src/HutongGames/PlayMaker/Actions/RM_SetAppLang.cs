/*
 * Applies the requested language. The lowercased code goes unchanged to activeLangForSound, the
 * AppState instance and the FF2/GameLang preference. activeLang falls back to "en" when the code
 * is not among the ReadyLanguages names.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class RM_SetAppLang : FsmStateAction
    {
        [UIHint(UIHint.Variable)]
        public FsmString activeLang;

        public FsmString activeLangForSound;

        public FsmString needLang;

        public override void OnEnter()
        {
            // This Contains is the RZExtensions one, comparing with exact string Equals, so an
            // enum name containing capitals never matches the lowercased code.
            string[] readyLanguages = Enum.GetNames(typeof(ReadyLanguages));
            
            string lang = this.needLang.Value.ToLower();

            this.activeLang.Value = readyLanguages.Contains(lang) ? lang : "en";
            this.activeLangForSound.Value = this.needLang.Value.ToLower();

            GlobalSingletonBehaviour<AppState>.instance.currentLangStr = this.needLang.Value.ToLower();
            PlayerPrefs.SetString("FF2/GameLang", this.needLang.Value.ToLower());
            this.Finish();
        }
    }
}
