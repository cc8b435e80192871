/*
 * At start, disables this object's FSM and hides the object when the FF2/HelpHand preference
 * equals 1.
 */
using UnityEngine;

public class HelpHandSwitcher : MonoBehaviour {

    void Start()
    {
        if(PlayerPrefs.GetInt("FF2/HelpHand") == 1)
        {
            gameObject.GetComponent<PlayMakerFSM>().enabled = false;
            gameObject.SetActive(false);
        }
    }
}
