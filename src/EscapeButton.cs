/*
 * Handles each release of the Escape key by closing the topmost open form, found by GameObject
 * name and closed by sending an event to its PlayMaker FSM. Nothing happens while the global
 * FF2/BlockButtons flag is set or a CPUIViewControl object exists. An open parental gate is
 * destroyed instead of being closed through an event. In the Start and StartStart scenes, forms
 * are tried in a fixed order. When none of them is open, and in every other scene, the flag is set
 * and FF2/Escape is broadcast to all FSMs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EscapeButton : MonoBehaviour {
	
    /// <summary>
    /// These fields only hold the latest lookup, because every branch searches again with
    /// GameObject.Find on each frame that Escape is released.
    /// </summary>
    private GameObject go, Exit, Settings, Transfer, IAP, UPDATE_FORM, RW_Start, RW_Yes, RW_No;

	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape) && !HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmBool("FF2/BlockButtons").Value && GameObject.Find("parentalGateUIView(Clone)") == null && GameObject.Find("CPUIViewControl") == null)
        {
            // In Start the order is the rate-us popup, then the transfer form, then the IAP form,
            // then the update form, and only the first one found is closed per key press.
            if (SceneManager.GetActiveScene().name == "Start")
            {
                RW_Start = GameObject.Find("RATE_US_START");
                if (RW_Start != null)
                {
					RW_Start.GetChildByName("CLOSE").GetComponent<PlayMakerFSM>().Fsm.Event("OK");
                }
                else
                {
                    Transfer = GameObject.Find("TRANSFER_FORM");
                    if (Transfer != null)
                    {
                        // A transfer form that has a CLOSE child is closed through that child's OK
                        // event; otherwise its own FSM gets the close-cross event.
                        if (Transfer.GetChildByName("CLOSE") != null)
                        {
                            Transfer.GetChildByName("CLOSE").GetComponent<PlayMakerFSM>().Fsm.Event("OK");
                        }
                        else
                        {
                            Transfer.GetComponent<PlayMakerFSM>().Fsm.Event("FunnyFoods/CloseCross");
                        }
                    }
                    else
                    {
                        IAP = GameObject.Find("IAP_FORM");
                        if (IAP != null)
                        {
                            IAP.GetComponent<PlayMakerFSM>().Fsm.Event("FunnyFoods/CloseSett");
                        }
                        else
                        {
                            UPDATE_FORM = GameObject.Find("UPDATE_FORM");
                            if (UPDATE_FORM != null)
                            {
                                UPDATE_FORM.GetComponent<PlayMakerFSM>().Fsm.Event("FunnyFoods/CloseSett");
                            }
                            else
                            {
                                // Setting BlockButtons before the broadcast makes further Escape
                                // presses do nothing until the flag is cleared again.
                                HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmBool("FF2/BlockButtons").Value = true;
                                PlayMakerFSM.BroadcastEvent("FF2/Escape");
                            }
                        }
                    }
                }
            }
            else if (SceneManager.GetActiveScene().name == "StartStart")
            {
                Settings = GameObject.Find("SETTINGS");
                if (Settings != null)
                {
                    Settings.GetComponent<PlayMakerFSM>().Fsm.Event("FunnyFoods/CloseSett");
                }
                else
                {
                    Transfer = GameObject.Find("TRANSFER_FORM");
                    if (Transfer != null)
                    {
                        if (Transfer.GetChildByName("CLOSE") != null)
                        {
                            Transfer.GetChildByName("CLOSE").GetComponent<PlayMakerFSM>().Fsm.Event("OK");
                        }
                        else
                        {
                            Transfer.GetComponent<PlayMakerFSM>().Fsm.Event("FunnyFoods/CloseCross");
                        }
                    }
                    else
                    {
                        Exit = GameObject.Find("EXIT");
                        // If there is no EXIT dialog and FF2/CrossOpened is unset, the EXIT prefab
                        // is spawned and renamed without Unity's (Clone) suffix so that
                        // Find("EXIT") can locate it later. The next Escape press then closes it
                        // through its cancle child.
                        if (Exit == null && (!HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmBool("FF2/CrossOpened").Value))
                        {
                            go = Instantiate(Resources.Load("Prefabs/START/EXIT")) as GameObject;
                            go.name = Resources.Load("Prefabs/START/EXIT").name;
                        }
                        else
                        {
                            Exit = GameObject.Find("EXIT");
                            if (Exit != null)
                            {
                                Exit.transform.GetChild(0).gameObject.GetChildByName("cancle").GetComponent<PlayMakerFSM>().Fsm.Event("FF2/RW_CloseForm");
                            }
                        }
                    }
                }
            }
            else
            {
                HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmBool("FF2/BlockButtons").Value = true;
                PlayMakerFSM.BroadcastEvent("FF2/Escape");
            }
        }
        else if (Input.GetKeyUp(KeyCode.Escape) && GameObject.Find("parentalGateUIView(Clone)") != null)
        {
            Destroy(GameObject.Find("parentalGateUIView(Clone)"));
        }
    }
}
