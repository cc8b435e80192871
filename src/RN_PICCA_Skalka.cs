/*
 * Plays the attached AudioSource when the object moves more than 5 units between consecutive
 * frames, unless it is already playing.
 */
using UnityEngine;

public class RN_PICCA_Skalka : MonoBehaviour {
	private Vector3 lastOwnPos;
	private Vector3 ownPos;
	private AudioSource audioSource;

	void Start () 
	{
		audioSource = gameObject.GetComponent<AudioSource>();
		ownPos = lastOwnPos = transform.position;
	}

	void Update () 
	{
		ownPos = transform.position;
		if (Vector3.Distance (ownPos, lastOwnPos) > 5 && !audioSource.isPlaying) 
		{
			audioSource.Play ();
		}
		lastOwnPos = transform.position;
	}
}
