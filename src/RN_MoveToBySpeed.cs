/*
 * Moves the object in local space toward destinationPosition at speed units per second. On the
 * frame it would reach the target it snaps onto it, broadcasts finishEvent to PlayMaker FSMs if
 * set, and removes itself.
 */
using UnityEngine;

public class RN_MoveToBySpeed : MonoBehaviour 
{
	public Vector3 destinationPosition;
	public float speed;
	public string finishEvent;
	private Vector3 direction, lastDirection, newDirection;

	void Start()
	{
		direction = (destinationPosition -  transform.localPosition) / (destinationPosition -  transform.localPosition).magnitude;
	}

	void Update () 
	{
		// Steps only while this frame's travel is shorter than the remaining distance, e.g. speed
		// 10 at 0.02 s moves 0.2; otherwise it snaps.
		if( Time.deltaTime * speed < Vector3.Distance(destinationPosition, transform.localPosition) )
		{
			transform.localPosition += direction * speed * Time.deltaTime;
		}
		else
		{
			transform.localPosition = destinationPosition;

			if(finishEvent != null && finishEvent.Length > 0)
				PlayMakerFSM.BroadcastEvent(finishEvent);

			Destroy (GetComponent<RN_MoveToBySpeed>());

		}
	}
}
