/*
 * Adds one to the global FSM int FF2/RWGamesCounter each time this component starts.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class RN_RWAddGameCounter : MonoBehaviour 
{
    void Start()
    {
        FsmVariables.GlobalVariables.GetFsmInt("FF2/RWGamesCounter").Value += 1;
    }
}
