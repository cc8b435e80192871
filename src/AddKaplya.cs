/*
 * Counts particle hits on any object not named "Plane" and remembers the last one. On the next
 * Update it lowers by 0.01 the material alpha of the object three levels down that object's
 * first-child chain, and at 0.2 or below it sends finish events and destroys it. Comparing the hit
 * counter with the previous frame's value switches the water FSM between two sound events.
 */
using UnityEngine;
using HutongGames.PlayMaker;
public class AddKaplya : MonoBehaviour
{
    int Counter = 0;
    GameObject coll;

	AudioClip moet;
	AudioSource VentilSource;
    public GameObject counter;
    int prevCounter;
    GameObject gryaz;
    /// <summary>
    /// isEventSend1 means hits are arriving and isEventSend2 means the no-hit event went out, so
    /// each water event fires once per change, not every frame.
    /// </summary>
    bool isEventSend1 = false; bool isEventSend2 = false;
    public GameObject water;
    void OnParticleCollision(GameObject collider)
    {
        if (collider.name != "Plane")
        {
            isEventSend1 = true;
            if (isEventSend2)
            {
                water.GetComponent<PlayMakerFSM>().SendEvent("AN/WSH/playWaterMoet");
                isEventSend2 = false;
            }

            coll = collider;
            Counter += 1;
        }
    }

    void Update()
    {
        // When no new hits arrived since the last Update, the no-hit event is sent once and fading
        // is skipped for this frame.
        if (isEventSend1 && prevCounter == Counter)
        {
            water.GetComponent<PlayMakerFSM>().SendEvent("AN/WSH/playOnlyWater");
            isEventSend1 = false;
            isEventSend2 = true;
            return;
        }
        prevCounter = Counter;
        if (coll)
        {
            // If the object lacks that child chain, GetChild throws and the catch swallows it.
            // coll then stays set, so the lookup runs again next frame.
            try
            {
                if (coll.gameObject.transform.GetChild(0).GetChild(0).GetChild(0).gameObject)
                {
                    gryaz = coll.gameObject.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
                    Color col1 = gryaz.GetComponent<Renderer>().material.color;
                    // One step per frame with hits, so from alpha 1 it takes 81 such frames to
                    // reach 0.2 (80 float steps leave it just above).
                    col1.a -= 0.01f;
                    if (col1.a <= 0.2f)
                    {
                        coll.gameObject.transform.GetChild(0).gameObject.GetComponent<PlayMakerFSM>().SendEvent("AN/WSH/POMIVKAFINISH");
                        PlayMakerFSM.BroadcastEvent("AN/WSH/CLEAN");
                        // Destroy takes effect at the end of the frame, so the colour write below
                        // still reaches the object.
                        Destroy(gryaz);
                    }
                    gryaz.GetComponent<Renderer>().material.color = col1;
                    // Cleared so that a frame with no new hit does not fade again.
                    coll = null;
                }

            }
            catch (System.Exception e) { }

        }
        
    }

    
}
