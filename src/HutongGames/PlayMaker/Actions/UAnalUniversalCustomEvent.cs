/*
 * Sends eventName as a custom analytics event with one parameter, whose key is the name of the
 * chosen UAnalParameters member and whose value is parametrValue, then finishes in the same frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
    namespace HutongGames.PlayMaker.Actions
    {
        [ActionCategory("UnityAnalitics[ValbeTor]")]
        [Tooltip("Отправка кастомного ивента в UnityAnalitics")]
        public class UAnalUniversalCustomEvent : FsmStateAction
        {
            [RequiredField]
            [Tooltip("Название ивента")]
            public FsmString eventName;

            [RequiredField]
            public UAnalParameters parametr;
            [RequiredField]
            public FsmString parametrValue;

            public override void OnEnter()
            {

                Analytics.CustomEvent(eventName.Value, new Dictionary<string, object>
                {
                    { System.Enum.GetName(typeof(UAnalParameters), parametr), parametrValue.Value }

                });

                Finish();
            }


        }
    }
