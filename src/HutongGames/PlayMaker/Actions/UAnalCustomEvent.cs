/*
 * Sends a custom analytics event and finishes at once. If eventName contains '_', the text before
 * the first '_' becomes the event name and the rest is sent as the "gameName" parameter. Otherwise
 * the whole string is sent with no parameters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
    namespace HutongGames.PlayMaker.Actions
    {
        [ActionCategory("UnityAnalitics[ValbeTor]")]
        [Tooltip("Отправка кастомного ивента в UnityAnalitics")]
        public class UAnalCustomEvent : FsmStateAction
        {
            [Tooltip("Название ивента")]
            public FsmString eventName;


            public override void OnEnter()
            {

                string str = eventName.Value;
                if (eventName.Value.Contains("_"))
                {
                    // Only the first '_' splits: "a_b_c" sends event "a" with gameName "b_c", and
                    // a leading '_' gives an empty event name.
                    int index = str.IndexOf("_", 0);
                    string eventSubstr = str.Substring(0, index);
                    string parameterSubstr = str.Substring(index + 1);
                    Analytics.CustomEvent(eventSubstr, new Dictionary<string, object>
                {
                    { "gameName",parameterSubstr }

                });
                }
                else
                {
                    Analytics.CustomEvent(str, null);
                }
                Finish();
            }


        }
    }
