/*
 * Searches the target's descendants depth first for a child that meets the name, scale and tag
 * rules, and stores the first match, once or every frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	public class ShopGetChild : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject to search.")]
		public FsmOwnerDefault gameObject;
		
		[Tooltip("The name of the child to search for.")]
		public FsmFloat Scale;

		[Tooltip("The name of the child to search for.")]
		public FsmString childName;
		
		[UIHint(UIHint.Tag)]
		[Tooltip("The Tag to search for. If Child Name is set, both name and Tag need to match.")]
		public FsmString withTag;

		[RequiredField]
		[UIHint(UIHint.Variable)]
		[Tooltip("Store the result in a GameObject variable.")]
		public FsmGameObject storeResult;
		
		public FsmBool everyFrame = false;

		public override void Reset()
		{
			gameObject = null;
			// Reset leaves withTag non-empty, so by default the search takes its tag branches.
			withTag = "Untagged";
			storeResult = null;
		}

		public override void OnEnter()
		{
			storeResult.Value = DoGetChildByName(Fsm.GetOwnerDefaultTarget(gameObject), Scale.Value , withTag.Value, childName.Value);
			
			if (!everyFrame.Value)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			storeResult.Value = DoGetChildByName(Fsm.GetOwnerDefaultTarget(gameObject), Scale.Value, withTag.Value, childName.Value);
		}
		
		// Recursive Get Child By Name
		private static GameObject DoGetChildByName(GameObject root, float scale, string tag, string name)
		{
			if (root == null)
			{
				return null;
			}
			
			// Each child is tested, then its own subtree is searched before the next sibling, so a
			// deep match under an earlier child wins over a later sibling.
			foreach (Transform child in root.transform)
			{
				// An empty name matches nothing, whatever the scale and tag.
				if (!string.IsNullOrEmpty(name) && child.name == name)
				{
					// With a non-zero scale, the child's world x scale must roughly equal it. A
					// non-empty tag is then not compared; instead the first child of the child's
					// first child must be named SHADOW. Example: scale 0.5 with the default tag
					// needs lossyScale.x near 0.5 and that SHADOW object.
					if (scale != 0f)
					{
						if (Mathf.Approximately(child.lossyScale.x, scale))
						{
							if (!string.IsNullOrEmpty(tag))
							{
								if (child.childCount > 0 && child.GetChild(0).childCount > 0 && child.GetChild(0).GetChild(0).name == "SHADOW")
								{
									return child.gameObject;
								}
							}
							else
							{
								return child.gameObject;
							}
						}
					}
					else
					{
						// With scale 0 the tag must be non-empty and equal to the child's tag, so
						// an empty tag never matches on this path.
						if (!string.IsNullOrEmpty(tag) && child.tag == tag)
						{
							return child.gameObject;
						}
					}
				}
				
				GameObject result = DoGetChildByName(child.gameObject, scale, tag, name);
				if (result != null)
				{
					return result;
				}
			}
			// end search
			return null;
		}
		
		public override string ErrorCheck()
		{
			// The returned text is reported as a setup error when both childName and withTag are
			// empty.
			if (string.IsNullOrEmpty(childName.Value) && string.IsNullOrEmpty(withTag.Value))
			{
				return "Specify Child Name, Tag, or both.";
			}
			return null;
		}
	}

}
