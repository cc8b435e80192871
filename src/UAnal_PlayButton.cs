/*
 * Sends a parameterless "PlayButton" analytics event each time this object's collider is clicked.
 */
using UnityEngine;
using UnityEngine.Analytics;
public class UAnal_PlayButton : MonoBehaviour
{

    void OnMouseDown()
    {
        Analytics.CustomEvent("PlayButton", null);
    }
}
