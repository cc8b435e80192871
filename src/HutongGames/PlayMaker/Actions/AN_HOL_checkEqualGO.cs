/*
 * Declares an owner, two arrays and two events; its only method, onEnter, is empty.
 */
namespace HutongGames.PlayMaker.Actions
{
    public class AN_HOL_checkEqualGO : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmArray curr;
        public FsmArray glob;
        public FsmEvent hasEqual;
        public FsmEvent notEqual;

        private void onEnter()
        {

        }
    }
}
