/*
 * Computes a Y and a Z from the owner's first child. Y is the base Y plus BOOTSAdd, SHLAdd or
 * NormalAdd, depending on whether that child's name contains boots or SHL, checked in that order.
 * Z is derived from the parent's world Z. It runs on entry and, while EveryFrame is set, on every
 * update; an owner without children finishes without writing.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class AN_CRE_setCustomYPos : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmFloat Y;
        public FsmInt NormalAdd;
        public FsmInt SHLAdd;
        public FsmInt BOOTSAdd;
        public FsmFloat DistanceBetweenDressAndPar;
        public FsmGameObject parent;
        public FsmFloat storeResultY;
        public FsmFloat storeResultZ;
        public FsmBool EveryFrame;
        GameObject _go;

        public override void OnEnter()
        {
            _go = Fsm.GetOwnerDefaultTarget(owner);
            setYPos();

            if(!EveryFrame.Value)
                Finish();
        }

        void setYPos()
        {
            if(_go.transform.childCount == 0)
            {
                Finish();
                return;
            }

            string goName = _go.transform.GetChild(0).name;
            // With a parent Z of 10 and a distance of 2, Z is 10 * -2 + 20 = 0.
            storeResultZ.Value = parent.Value.transform.position.z * -DistanceBetweenDressAndPar.Value + 20;

            if (goName.Contains("boots"))
            {
                storeResultY.Value = Y.Value + BOOTSAdd.Value;
            }
            else if (goName.Contains("SHL"))
            {
                storeResultY.Value = Y.Value + SHLAdd.Value;
            }
            else
                storeResultY.Value = Y.Value + NormalAdd.Value;
        }

        public override void OnUpdate()
        {
            setYPos();
        }
    }
}
