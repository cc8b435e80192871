/*
 * A PlayMaker action that turns the mesh renderers of the owner's children on and off as they
 * cross a height line, tracking one boundary child. OnEnter hides the trailing children below
 * minYPos and keeps the last child still above the line. Each frame, OnUpdate watches only that
 * child's y and moves the boundary by at most one index up or down. The stepping works when
 * children are ordered so that higher indices sit lower.
 */
using UnityEngine;
using System;

namespace HutongGames.PlayMaker.Actions
{
	public class AN_CRE_switchRenderer : FsmStateAction
	{
        public FsmOwnerDefault[] objs;
        public FsmBool recursive;
        public FsmBool enable;
        public FsmEvent finishEvent;
        public FsmFloat minYPos;
        private GameObject _go;
        private Transform child;
        private float prevPos;
        /// <summary>
        /// Index of the boundary child; -1 means no child was at or above minYPos.
        /// </summary>
        private int prevIndex = -100;

        /// <summary>
        /// Only objs[0] is used; children are scanned from the last index down until one is at or
        /// above minYPos, which becomes the boundary. When none is, prevIndex is -1 and the first
        /// child is tracked, so it shows again as it rises.
        /// </summary>
        public override void OnEnter()
		{
            _go = Fsm.GetOwnerDefaultTarget(objs[0]);
            child = null;
            prevIndex = -1;
            for (int index = _go.transform.childCount-1; index >= 0; index--)
            {
                child = _go.transform.GetChild(index);
                if (child.transform.position.y < minYPos.Value)
                {
                    prevPos = child.transform.position.y;
                    if (recursive.Value == true)
                    {
                        ResetRendRecurs(child, false);                        
                    }
                    else
                    {
                        ResetRend(child, false);
                    }
                }
                else
                {
                    prevIndex = index;
                    prevPos = child.transform.position.y;
                    break;
                }
            }            
        }

        public override void OnUpdate()
        {
            // If the boundary child has not moved since the last frame, nothing can have crossed
            // the line, so the frame is skipped.
            if (child == null || child.transform.position.y == prevPos)
            {
                return;
            }
            // Moving up: the next child is shown once it rises above minYPos and becomes the
            // boundary. For example, with prevIndex 3 and child 4 now above the line, child 4 is
            // turned on and prevIndex becomes 4.
            if (child.transform.position.y > prevPos)
            {
                try
                {
                    if (_go.transform.GetChild(prevIndex+1).transform.position.y > minYPos.Value)
                    {
                        prevIndex++;
                        child = _go.transform.GetChild(prevIndex);
                        prevPos = child.transform.position.y;
                        SetRend(child, true);
                    }
                }
                catch (Exception e)
                {
                    if (_go.transform.GetChild(prevIndex).transform.position.y > minYPos.Value)
                    {
                        SetRend(_go.transform.GetChild(prevIndex), true);
                        prevPos = child.transform.position.y;                   
                    }
                }
            }
            else
            {
                // Moving down: the boundary child is hidden once below minYPos and the previous
                // child becomes the boundary and is shown; past the first child none is shown.
                if (prevIndex >= 0 && _go.transform.GetChild(prevIndex).transform.position.y < minYPos.Value)
                {
                    SetRend(_go.transform.GetChild(prevIndex), false);
                    prevIndex--;
                    if (prevIndex < 0)
                    {
                        prevPos = child.transform.position.y;
                        return;
                    }
                    child = _go.transform.GetChild(prevIndex);
                    prevPos = child.transform.position.y;
                    SetRend(child, true);
                }
            }
        }
        
        // Honours the recursive flag as OnEnter does.
        private void SetRend(Transform target, bool enabled)
        {
            if (recursive.Value) ResetRendRecurs(target, enabled); else ResetRend(target, enabled);
        }

        /// <summary>
        /// Applies the state to the target and its whole subtree. Each descendant is set twice,
        /// once by this loop and once by its own recursive call.
        /// </summary>
        public void ResetRendRecurs(Transform target, bool enabled)
        {
            ResetRend(target, enabled);
            for (int index = 0; index < target.transform.childCount; index++)
            {
                ResetRend(target.transform.GetChild(index), enabled);
                ResetRendRecurs(target.transform.GetChild(index), enabled);
            }
        }

        private void ResetRend(Transform target, bool enabled)
        {
            // Only MeshRenderer components are toggled; other renderer types are left as they are.
            Renderer tmpRend = target.GetComponent<MeshRenderer>();
            if (tmpRend != null)
            {
                tmpRend.enabled = enabled;
            }
        }
	}
}
