namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Fires scrollComplete once the owner's Y position has not moved between two checks.
    /// </summary>
    public class AN_CRE_checkScroll : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmEvent scrollComplete;


        UnityEngine.Vector3 prevPos;
        UnityEngine.GameObject _go;
        // Code that runs on entering the state.
        public override void OnEnter()
        {
            _go = Fsm.GetOwnerDefaultTarget(owner);
            // prevPos is kept across entries, so each re-entry compares with the last check (zero
            // before the first).
        }

        // Code that runs every frame...
        public override void OnUpdate()
        {
            if(prevPos.y == _go.transform.position.y)
            {
                Fsm.Event(scrollComplete);
                Finish();
            }
            else
            {
                // Each pass finishes the action, so the state must re-enter it to keep checking.
                prevPos = _go.transform.position;
                Finish();
            }
             
        }
    }
}
