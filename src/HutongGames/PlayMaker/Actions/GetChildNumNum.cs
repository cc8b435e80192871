/*
 * Walks down the hierarchy one level for each entry in childIndexes, stores the object reached and
 * finishes on entry.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("Gets the Child of a GameObject by Index.\nE.g., O to get the first child. HINT: Use this with an integer variable to iterate through children.")]
	public class GetChildNumNum : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject to search.")]
		public FsmOwnerDefault gameObject;
		
		[RequiredField]
		[Tooltip("The index of the child to find.")]
		public FsmInt[] childIndexes;
		
		[RequiredField]
		[UIHint(UIHint.Variable)]
		[Tooltip("Store the child in a GameObject variable.")]
		public FsmGameObject store;
		
		public override void OnEnter()
		{
			store.Value = DoGetChildNum(Fsm.GetOwnerDefaultTarget(gameObject));
			Finish();
		}
		
		private GameObject DoGetChildNum(GameObject go)
		{
			// Each index is taken modulo that level's child count, so indexes wrap: with 3
			// children, 4 selects child 1. A level with no children makes the integer % divide by
			// zero. An empty list stores the target itself.
			foreach (FsmInt childIndex in childIndexes)
			{
				go = go.transform.GetChild(childIndex.Value % go.transform.childCount).gameObject;
			}
			
			return go;
		}
	}
}
