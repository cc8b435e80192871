/*
 * Sets off a firecracker on touch: it enables the Animator, sets the FSM float yspd to slowSpeed,
 * removes the Collider and plays soundName at volume. A press directly on it, or entering it with
 * button 0 held, triggers the same steps.
 */
using UnityEngine;
using Beldero.Utils;

public class RZ_FirecrackerExploser : MonoBehaviour 
{
	public string soundName;
	public float volume;

	void OnMouseEnterMT()
	{
		// Only acts while InputMT reports button 0 held. OnMouseDownMT below runs the same steps
		// without this check.
		if (InputMT.GetMouseButton(0))
		{
			var animator = transform.GetComponent<Animator>();
			if (animator != null) animator.enabled = true;

			var playmaker = transform.GetComponent<PlayMakerFSM>();
			if (playmaker != null) playmaker.FsmVariables.GetFsmFloat("yspd").Value = slowSpeed;

			var collider = transform.GetComponent<Collider>();
			if(collider != null) {
				collider.enabled = false;
				Destroy(collider);
			}

			Audio.PlaySound(soundName, volume);
		}
	}
	
	void OnMouseDownMT()
	{
		var animator = transform.GetComponent<Animator>();
		if (animator != null) animator.enabled = true;

		var playmaker = transform.GetComponent<PlayMakerFSM>();
		if (playmaker != null) playmaker.FsmVariables.GetFsmFloat("yspd").Value = slowSpeed;

		var collider = transform.GetComponent<Collider>();
		if(collider != null) {
			collider.enabled = false;
			Destroy(collider);
		}

		Audio.PlaySound(soundName, volume);
	}

	/// <summary>
	/// The value written into the FSM variable yspd, 400 by default.
	/// </summary>
	public float slowSpeed = 400;
}
