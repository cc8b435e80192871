/*
 * Estimates an object's velocity and acceleration as its change in position, and change in
 * velocity, per frame rather than per second.
 */
using UnityEngine;

public class KinematicVelocityTracker : MonoBehaviour {
	public Vector3 velocity;

	public Vector3 acceleration;

	private Vector3 pos0;

	private Vector3 vel0;

	private void Start() {
		// Seeding from the current position makes the first Update report near-zero velocity; vel0
		// starts at zero.
		pos0 = base.transform.position;
	}

	private void Update() {
		Vector3 position = base.transform.position;
		velocity = position - pos0;
		acceleration = velocity - vel0;
		pos0 = position;
		vel0 = velocity;
	}
}
