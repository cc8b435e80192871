/*
 * Copies the name of the default clip of the GameObject's Animation component into animName, then
 * finishes.
 */
#region Usings


using UnityEngine;
using Debug = UnityEngine.Debug;

#endregion

namespace HutongGames.PlayMaker.Actions
{
public class RN_PAR_Animation : FsmStateAction
{
	public FsmGameObject gameObject;
	public FsmString animName;


	public override void OnEnter()
	{
		animName.Value=gameObject.Value.GetComponent<Animation> ().clip.name;

		Finish ();
	}
}
}
