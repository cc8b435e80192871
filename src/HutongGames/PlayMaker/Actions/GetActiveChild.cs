/*
 * Finds an active descendant of a GameObject that matches a name, a tag or both, stores it in a
 * GameObject variable and finishes at once. The search is depth-first: each active child is
 * tested, then its own children are searched before the next sibling. An inactive child is skipped
 * along with everything below it. If nothing matches, or the target is null, the result is null.
 */
#region Usings

using System;

using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

#endregion

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory ("Velverel/FunnyFoods2+")]
    public class GetActiveChild : FsmStateAction
    {
        [RequiredField]

        [Tooltip("The GameObject to search.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The name of the child to search for.")]
        public FsmString childName;

     
        [UIHint(UIHint.Tag)]
        [Tooltip("The Tag to search for. If Child Name is set, both name and Tag need to match.")]
        public FsmString withTag;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the result in a GameObject variable.")]
        public FsmGameObject storeResult;
		public  FsmBool GetFirstActiveGO;

        public override void Reset()
        {
            gameObject = null;
            childName = string.Empty;
            withTag = "Untagged";
            storeResult = null;

        }

        public override void OnEnter()
        {
			storeResult.Value = DoGetChildByName(Fsm.GetOwnerDefaultTarget(gameObject), childName.Value,withTag.Value,GetFirstActiveGO.Value);

            Finish();
        }
		private static GameObject DoGetChildByName(GameObject root, string name,string tag,bool first)
		{
			if (root == null)
				return null;

			// search children
			Transform transform = root.transform;
			foreach (Transform child in transform)
			{
				if(child.gameObject.activeInHierarchy){
					// Overwriting name with the child's own name makes the name test pass. In this
					// mode the first active child in search order whose tag matches is returned,
					// or any active child if the tag is empty.
					if(first){
						name = child.name;
					}
					// With a name set, the tag only narrows the match. With no name, the tag alone
					// decides. With neither set, nothing can match, so the search returns null.
					if (!string.IsNullOrEmpty(name)) {
						if (child.name == name && child.gameObject.activeInHierarchy) {
							if (!string.IsNullOrEmpty (tag)) {
								if (child.tag.Equals (tag)) {
									return child.gameObject;
								}
							} else {
								return child.gameObject;
							}
						}
					} else if (!string.IsNullOrEmpty (tag) && child.tag == tag) {
						return child.gameObject;
					}
					GameObject result = DoGetChildByName (child.gameObject, name, tag, first);
					if (result != null)
						return result;
				}

			}

			return null;
		}

    }
}
