/*
 * Reads arr as integers, picks one slot at random and stores its value in storeIndex. It then
 * copies the values into storeArr with the picked slot set to -1.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class AN_HOL_randomINdex : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmArray arr;
        public FsmArray storeArr;
        public FsmInt storeIndex;

        private int arrIndex;
        GameObject go;

        public override void OnEnter()
        {
            var values = new int[arr.Values.Length];
            go = Fsm.GetOwnerDefaultTarget(owner);

            for (int i = 0; i < arr.Values.Length; i++)
                values[i] = (int)arr.Values[i];

            // With integer arguments the upper bound is excluded; for [4, 7, 9], picking 1 stores
            // 7 and writes [4, -1, 9].
            arrIndex = UnityEngine.Random.Range(0, arr.Values.Length);
            storeIndex.Value = values[arrIndex];

            Debug.Log(values.Length);

            values[arrIndex] = -1;

            // storeArr must already have at least as many slots as arr.
            for (int i = 0; i < values.Length; i++)
                storeArr.Values[i] = values[i];

            Finish();
        }
    }
}
