/*
 * Destroys its own GameObject on Start, so the object does not stay in the scene.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class RN_RestoreIAPbutton : MonoBehaviour 
{
	void Start ()
	{
		Destroy(gameObject);
	}
}
