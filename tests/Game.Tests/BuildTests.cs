/*
 * Checks that RZ_SetLayer with isRecursive set puts layer 8 on the owner, its child and its
 * grandchild, and that a single pass with everyFrame off leaves the FSM in FINISHED.
 */
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class BuildTests
{
	[Fact]
	public void SetLayerRecursiveReachesEveryDescendantAndFinishes()
	{
		Play.Reset();
		GameObject root = Play.Go("root");
		GameObject child = Play.Go("child", root);
		GameObject grandChild = Play.Go("grandChild", child);
		RZ_SetLayer action = new RZ_SetLayer { gameObject = new[] { Play.Owner() }, layer = 8, isRecursive = true, everyFrame = false };
		PlayMakerFSM fsm = Play.State(root, action);
		Assert.Equal(new[] { 8, 8, 8 }, new[] { root.layer, child.layer, grandChild.layer });
		Assert.Equal("FINISHED", fsm.At());
	}
}
