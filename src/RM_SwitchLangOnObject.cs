/*
 * Shows only the child whose name matches the current language, ignoring case, and hides every
 * other child. It then removes this component, so the switch runs once. The language comes from
 * the global FSM string FF2/GameLang or from AppState.currentLangStr, depending on
 * isTakeFromAppLangVariable.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class RM_SwitchLangOnObject : MonoBehaviour 
{
	public bool isTakeFromAppLangVariable = false;

	private GameObject needLangObj;

	// Use this for initialization
	void Start () {
		if(isTakeFromAppLangVariable)
		{
			needLangObj = FindChild(gameObject,
				                FsmVariables.GlobalVariables.GetFsmString ("FF2/GameLang").Value);
		}else
		{
			needLangObj = FindChild(gameObject,GlobalSingletonBehaviour<AppState>.instance.currentLangStr);
		}

		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(false);
		}

		// Falls back to a child named en, in any case; such a child must exist for SetActive below
		// to have an object.
		if (needLangObj == null)
						needLangObj = FindChild (gameObject, "en");

		needLangObj.SetActive (true);

		Destroy (GetComponent<RM_SwitchLangOnObject> ());
	}

	private GameObject FindChild(GameObject parent, string childName)
	{
		for (int i = 0; i < parent.transform.childCount; i++) 
			if(parent.transform.GetChild(i).name.ToLower() == childName.ToLower())return parent.transform.GetChild(i).gameObject;
		
		return null;
	}
}
