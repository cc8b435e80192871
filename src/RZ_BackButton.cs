/*
 * A back button that swells by bounceDelta while pressed and, on a completed click, loads the
 * previous scene. The previous scene is the parent of the node under root that is named after the
 * active scene. isExit is cleared on press and set by OnMouseUpMT or OnMouseExitMT, and the click
 * handler navigates only while it is still clear.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class RZ_BackButton: MonoBehaviour
{
	public GameObject root ;

	private float scale;
	private bool isExit = false;
	public float bounceDelta = 1.05f;

	void Awake()
	{
		// Only x is recorded, and every press or release sets both x and y from it while keeping
		// z.
		scale = transform.localScale.x;
	}




    void OnMouseDownMT()
    {
        isExit = false;
        transform.localScale = new Vector3(scale * bounceDelta, scale * bounceDelta, transform.localScale.z);
    }

    void OnMouseUpAsButtonMT()
	{
        if (!isExit)
        {
            transform.localScale = new Vector3(scale, scale, transform.localScale.z);

            string curSceneName = SceneManager.GetActiveScene().name;
            // On the scene named like root nothing happens. Otherwise root.FindChild looks up the
            // current scene's node, and its parent's name is the scene to load. Time.timeScale is
            // restored to 1 and FF2/StartLoadScene broadcast before loading.
            if (curSceneName != root.name)
            {
                GameObject curSceneNode = null;
                if ((curSceneNode = root.FindChild(curSceneName)) != null)
                {
                    GameObject prevSceneNode = null;
                    if ((prevSceneNode = curSceneNode.transform.parent.gameObject) != null)
                    {
                        Time.timeScale = 1.0f;
                        PlayMakerFSM.BroadcastEvent("FF2/StartLoadScene");
                        SceneManager.LoadScene(prevSceneNode.name);
                    }
                }

            }
        }
	}

    void OnMouseUpMT()
    {
        isExit = true;
        transform.localScale = new Vector3(scale, scale, transform.localScale.z);
    }

    void OnMouseExitMT()
    {
        isExit = true;
        transform.localScale = new Vector3(scale, scale, transform.localScale.z);
    }

}
