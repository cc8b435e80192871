/*
 * Fits an orthographic camera to the screen's aspect ratio when the object wakes, then switches on
 * a child named GUIElements and every object in SetActiveGameObjects. Awake uses this object's own
 * Camera when CorrectThisCam is set, otherwise Camera.main.
 */
using UnityEngine;

public class CorrectCameraSizeAndPos : MonoBehaviour {

    public float CameraXShift;
    public float CameraYShift;
    public bool CorrectThisCam;
	public GameObject[] SetActiveGameObjects;

    private void CorrectCameraSizeAndPosFunc(Camera cam)
    {
        float ratio = cam.aspect;
        // Wide screens such as 16:9 (1.78) get the shift and size 681, 3:2 (1.5) gets the shift
        // and size 683, and anything narrower, such as 4:3 (1.33), is recentred on x and y at size
        // 768.
        if (ratio >= 1.7f)
        {
            cam.transform.position += new Vector3(CameraXShift, CameraYShift, 0);
            cam.orthographicSize = 681.0f;
        }
        else if (ratio >= 1.49f)
        {
            cam.transform.position += new Vector3(CameraXShift, CameraYShift, 0);
            cam.orthographicSize = 683;            
        }
        else
        {
            cam.transform.position = new Vector3(0, 0, cam.transform.position.z);
            cam.orthographicSize = 768;
        }
    }

    void Awake()
    {
        if (CorrectThisCam)
        {
            CorrectCameraSizeAndPosFunc(transform.GetComponent<Camera>());
        }
        else
        {
            CorrectCameraSizeAndPosFunc(Camera.main);                  
        }
        GameObject GUIOBJ = MgUnityExtension.FindChild(this.gameObject, "GUIElements");
        if (GUIOBJ != null)
        {
            GUIOBJ.SetActive(true);
        }
	    if (SetActiveGameObjects != null && SetActiveGameObjects.Length > 0)
		{
	        for (int i=0;i<SetActiveGameObjects.Length;i++){
				SetActiveGameObjects[i].SetActive(true);
			}
		}
    }
}
