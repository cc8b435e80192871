/*
 * Forwards OnMouseDownMT as a MOUSE DOWN event to the FSM on the child GOLOVA.
 */
using UnityEngine;

public class GetMouseDown : MonoBehaviour {

    void OnMouseDownMT()
    {
        GameObject GOLOVA = MgUnityExtension.FindChild(this.gameObject, "GOLOVA");
        GOLOVA.GetComponent<PlayMakerFSM>().SendEvent("MOUSE DOWN");
    }
}
