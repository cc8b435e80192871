/*
 * Sorts the clicked object by the number at the start of its name. If the number matches
 * CorrectNum, the name gets an R prefix and the object is reparented under CorrectGObjParent. Any
 * other number gives an N prefix and reparents the object under InCorrectGObjParent.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("Script that assign right/unright bool to obj")]
	public class AddBoolToRightObj : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject Clicked")]
		public FsmOwnerDefault gameObject;

		[RequiredField]
		[Tooltip("The Correct Number")]
		public FsmInt CorrectNum;

		[RequiredField]
		[Tooltip("The Correct GObj Parent")]
		public FsmGameObject CorrectGObjParent;

		[RequiredField]
		[Tooltip("The InCorrect GObj Parent")]
		public FsmGameObject InCorrectGObjParent;
		
		public override void OnEnter()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			// The first character must be a digit, or int.Parse throws. A 0 as the second
			// character turns the number into 10, e.g. a name starting "10" gives 10.
			int number = int.Parse("" + go.name[0]);
			if(go.name.Length > 1 && go.name[1] == '0') number = 10;

			if(number == CorrectNum.Value)
			{
				go.name = "R" + go.name;
				go.transform.parent = CorrectGObjParent.Value.transform;
			}else
			{
				go.name = "N" + go.name;
				go.transform.parent = InCorrectGObjParent.Value.transform;
			}
				

			Finish();
		}
	}
}
