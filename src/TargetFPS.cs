using UnityEngine;

public class TargetFPS : MonoBehaviour {

    // Use this for initialization
    void Start()
		{
			// Caps rendering at 60 frames per second from the first frame this object starts.
			Application.targetFrameRate = 60;
		}

    // Update is called once per frame
    void Update()
    {
    }
}
