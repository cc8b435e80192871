/*
 * A component with an empty Awake, so adding it changes no behaviour.
 */
using UnityEngine;

public class IAP_Control : MonoBehaviour{

    void Awake()
    {
    }
}
