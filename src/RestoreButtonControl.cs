using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// Removes its own object as soon as it starts, so the restore button never shows.
/// </summary>
public class RestoreButtonControl : MonoBehaviour {
	// Use this for initialization
	void Start () {
        Destroy(gameObject);
	}
}
