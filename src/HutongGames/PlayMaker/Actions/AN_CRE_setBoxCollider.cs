/*
 * Sets chosen components of the target's BoxCollider center on entry. Any axis whose field is None
 * keeps its current value. The action finishes even when the target or its collider is missing.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    public class AN_CRE_setBoxCollider : FsmStateAction
    {
        public FsmOwnerDefault obj;
        public FsmFloat setXPos;
        public FsmFloat setYPos;
        public FsmFloat setZPos;

        UnityEngine.GameObject _go;

        UnityEngine.BoxCollider _bc;

        /// <summary>
        /// Each float starts as a variable reference, so it can be left as None in the editor, and
        /// OnEnter then keeps that axis unchanged.
        /// </summary>
        public AN_CRE_setBoxCollider()
        {
            setXPos = new FsmFloat();
            setXPos.UseVariable = true;
            setYPos = new FsmFloat();
            setYPos.UseVariable = true;
            setZPos = new FsmFloat();
            setZPos.UseVariable = true;
        }

        public override void OnEnter()
        {
            _go = Fsm.GetOwnerDefaultTarget(obj);
        
            if (_go != null)
            {
                var _bcCenter = new UnityEngine.Vector3();
               
                _bc = _go.GetComponent<UnityEngine.BoxCollider>();
                
                if (_bc != null)
                {
                    _bcCenter = _bc.center;
                    if (!setXPos.IsNone) _bcCenter.x = setXPos.Value;
                    if (!setYPos.IsNone) _bcCenter.y = setYPos.Value;
                    if (!setZPos.IsNone) _bcCenter.z = setZPos.Value;

                    _bc.center = _bcCenter;
                }
            }

            Finish();
        }
    }
}
