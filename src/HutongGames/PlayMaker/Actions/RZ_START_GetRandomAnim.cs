/*
 * Picks a random child of the owner while avoiding the last few picks and stores it in gameObject.
 * It then stores a random clip name from that child's Animation in name and sets speed from a
 * fixed table. randIndexes keeps the picks of every entry of this action instance, and its last
 * one to three entries steer the next pick. clipNames is reused across entries and grows only when
 * a child has more clips than it holds.
 */
using System.Collections.Generic;
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
    public class RZ_START_GetRandomAnim : FsmStateAction {
        public FsmGameObject gameObject;
        public FsmString name;
        public FsmFloat speed;
        Animation anim;
        /// <summary>
        /// Count of clip names filled in on this entry; it is zeroed on each entry so only this
        /// child's names are drawn from.
        /// </summary>
        int clipCount = 0;
        int randIndex;
        /// <summary>
        /// Holds the picked child's clip names; grows for a child with more clips.
        /// </summary>
        string[] clipNames = new string[3];
        /// <summary>
        /// Child indices picked so far, with one appended per entry; only its last three are read.
        /// </summary>
        List<int> randIndexes = new List<int>();
        
        public override void OnEnter()
        { 
            clipCount = 0;  
            // Only as many recent picks are avoided as leave a child to pick.
            switch (Mathf.Min(randIndexes.Count, Owner.transform.childCount - 1)) 
                {
                    // With one child, min(count, 0) is 0, so index 0 is taken each time. With
                    // three children and five earlier picks, min(5, 2) is 2 and the last two are
                    // avoided, leaving exactly one choice. The owner needs at least one child, as
                    // GetChild(0) throws otherwise.
                    case 0:
                        randIndex = Random.Range(0, Owner.transform.childCount);
                        break;
                    case 1:
                        do{randIndex = Random.Range(0, Owner.transform.childCount);}while(randIndexes[randIndexes.Count-1] == randIndex);
                        break;
                    case 2:
                        do{randIndex = Random.Range(0, Owner.transform.childCount);}while(randIndexes[randIndexes.Count-1] == randIndex || randIndexes[randIndexes.Count-2] == randIndex);
                        break;
                    default:
                        // With three or more earlier picks and four or more children, the last
                        // three picks are avoided.
                        do{randIndex = Random.Range(0, Owner.transform.childCount);}while(randIndexes[randIndexes.Count-1] == randIndex || randIndexes[randIndexes.Count-3] == randIndex || randIndexes[randIndexes.Count-2] == randIndex);
                        break;
                }
                
                randIndexes.Add(randIndex);

                GameObject go = Owner.transform.GetChild(randIndex).gameObject;
                gameObject.Value = go;               
                // The assignment doubles as Unity's null test; a child without Animation leaves
                // name and speed as they were.
                if (anim = go.GetComponent<Animation>())
                {
                    foreach (AnimationState state in anim)
                        { 
                            // The array grows one slot at a time when full, so a fourth clip
                            // resizes 3 slots to 4. Slots at or past clipCount keep names from
                            // earlier children and are not drawn while clipCount is above 0.
                            if (clipCount == clipNames.Length) System.Array.Resize(ref clipNames, clipCount + 1);
                            clipNames[clipCount] = state.name;
                            clipCount++;
                        }    

                    // Integer Random.Range excludes its upper bound, so the index runs from 0 to
                    // clipCount-1. An Animation with no states gives Range(0, 0), which returns 0
                    // and reads whatever slot 0 holds.
                    name.Value = clipNames[Random.Range(0, clipCount)];
                        
                    // Sets speeds for the listed clip names; any other name leaves speed at its
                    // previous value.
                    switch(name.Value)
                    {
                        case "W_1":
                            speed.Value = 0.6f;
                        break;
                        case "W_2":
                            speed.Value = 0.7f;
                        break;
                        case "W_3":
                            speed.Value = 0.9f;
                        break;
                        case "W_4":
                            speed.Value = 0.6f;
                        break;
                        case "W_5":
                            speed.Value = 0.8f;
                        break;
                        case "W_6":
                            speed.Value = 0.9f;
                        break;
                        case "W_7":
                            speed.Value = 0.7f;
                        break;
                        case "W_8":
                            speed.Value = 0.7f;
                        break;
                        case "W_9":
                            speed.Value = 0.8f;
                        break;
                        case "W_10":
                            speed.Value = 0.6f;
                        break;
                        case "W_11":
                            speed.Value = 0.7f;
                        break;
                        case "W_12":
                            speed.Value = 0.6f;
                        break;
                        case "W_13":
                            speed.Value = 0.8f;
                        break;
                        case "W_14":
                            speed.Value = 0.5f;
                        break;
                        case "W_14_N":
                            speed.Value = 0.5f;
                        break;
                        case "W_15":
                            speed.Value = 0.7f;
                        break;
                        case "W_20":
                            speed.Value = 0.7f;
                        break;
                        case "W_20_fon":
                            speed.Value = 0.7f;
                        break;
                        case "W_22":
                            speed.Value = 0.7f;
                        break;
                	}
                }
			
				
                
            Finish();           
        }
            
        }
    }
