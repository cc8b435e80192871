/*
 * Keeps the first object with this component across scene loads and destroys any later copy; the
 * static field holds the object that survives.
 */
using UnityEngine;

public class RM_DontDestroyOnLoad : MonoBehaviour {

    public static GameObject checkDuplication;

    void Awake()
    {
        if (checkDuplication == null)
        {
            DontDestroyOnLoad(transform.gameObject);
            checkDuplication = transform.gameObject;
        }
        else
        {
            Destroy(transform.gameObject);
        }
    }
}
