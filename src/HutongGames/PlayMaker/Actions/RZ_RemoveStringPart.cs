/*
 * Writes inputStr to outputStr with the first occurrence of deleteStr cut out, or unchanged when
 * deleteStr does not occur, then finishes.
 */
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("FF2_Custom")]
    public class RZ_RemoveStringPart : FsmStateAction
	{
        public FsmString inputStr;
        public FsmString deleteStr;
        public FsmString outputStr;

        public override void OnEnter()
        {
            if (inputStr.Value.Contains(deleteStr.Value))
            {
                // Only the first match is removed: "abab" minus "b" gives "aab".
                int index = inputStr.Value.IndexOf(deleteStr.Value);
                outputStr.Value = inputStr.Value.Remove(index, deleteStr.Value.Length);
            }
            else
            {
                outputStr.Value = inputStr.Value;
            }
            Finish();
        }
    }

}
