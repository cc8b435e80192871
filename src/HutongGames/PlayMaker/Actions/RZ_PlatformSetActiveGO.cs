/*
 * On entering its state, activates the owner's child named "Android" and finishes at once. It
 * takes no settings.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Beldero.Utils;

namespace HutongGames.PlayMaker.Actions
{
	public class RZ_PlatformSetActiveGO : FsmStateAction
	{
		public override void OnEnter()
		{
			Owner.GetChildByName("Android").SetActive(true);
			Finish();
		}
	}
}
