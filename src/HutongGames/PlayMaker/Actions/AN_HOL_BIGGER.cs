using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Grows the owner's X and Y scale each frame until the X scale reaches the target size, then
    /// finishes; Z scale is left unchanged.
    /// </summary>
    public class AN_HOL_BIGGER : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmFloat size;

        private Vector3 _scale;
        private GameObject go;
        float _delta;

        public override void OnEnter()
        {
            go = Fsm.GetOwnerDefaultTarget(owner);
            // Caches the starting scale so growth continues from the object's current size rather
            // than from one.
            _scale = go.transform.localScale;
            // Grows by the gap to the target size per second, so X reaches size in about a second.
            _delta = size.Value - _scale.x;
        }

        public override void OnUpdate()
        {
            // The X component alone decides when growth stops, so Y ends at whatever it has
            // reached by then.
            if (_scale.x  < size.Value)
            {
                _scale.x += Time.deltaTime * _delta;
                _scale.y += Time.deltaTime * _delta;
                go.transform.localScale = _scale;
            }
            else Finish();
        }
    }
}
