/*
 * Drags a column of shelves vertically with the pointer and moves shelves from one end to the
 * other as the column passes them. On its first entry it records the owner's children as the shelf
 * list. On every entry it reads the spacing from the first two shelves. While the button is held,
 * each update moves the owner by the change in the pointer's world Y and shifts its BoxCollider
 * center the opposite way. Each spacing boundary crossed moves an end shelf to the other end. On
 * release it broadcasts SendEvent and finishes.
 */
using HutongGames.PlayMaker;
using System.Collections.Generic;
using UnityEngine;
using Beldero.Utils;

using System;
namespace HutongGames.PlayMaker.Actions
{
    public class AN_CRE_scroller : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmGameObject LastElement;
        public FsmEvent SendEvent;

        /// <summary>
        /// Built once on first entry and kept across entries; replacePolka rotates it so its order
        /// follows the shelves' new positions.
        /// </summary>
        List<GameObject> listOfPolkas;
        Transform trans;
        GameObject _go;
        BoxCollider bc;

        Vector3 boxPos;
        Vector3 _pos;
        Vector3 mousePos;
        float deltaY;
        float distanseBetnweenPolka;
        int polkaCount;
        /// <summary>
        /// Net count of forward moves, starting at 1; with spacing 200 the first forward move
        /// happens at local Y 125 (200*1-75), and dropping below -75 (200*0-75) triggers a backward
        /// move.
        /// </summary>
        int countOfTeleport = 1;

        /// <summary>
        /// Cleared on each entry, so the first held update records the pointer's world Y as the
        /// drag origin.
        /// </summary>
        bool setStartMousePos = false;
        bool isFirst = true;
        public override void OnEnter()
        {
            setStartMousePos = false;
            _go = Fsm.GetOwnerDefaultTarget(owner);
            trans = _go.transform;
            bc = _go.GetComponent<BoxCollider>();
            boxPos = bc.center;
            _pos = _go.transform.localPosition;
            polkaCount = _go.transform.childCount;



            

            if (isFirst)
            {
                listOfPolkas = new List<GameObject>();
                addChildToList(listOfPolkas);
                isFirst = false;
            }

           

            // The spacing is the Y gap between the first two shelves, so the owner needs at least
            // two children.
            distanseBetnweenPolka = listOfPolkas[0].transform.localPosition.y - listOfPolkas[1].transform.localPosition.y;
        }

        /// <summary>
        /// When a moved shelf's third child ends at a local Z above 0 or below -320, every shelf
        /// with a third child is shifted. Above 0, each shelf gains 160 in Z and its third child
        /// loses 159.9. Below -320 the signs reverse.
        /// </summary>
        void checkPosition(float z)
        {
            if (z > 0 || z < -320)
            {
                foreach(var par in listOfPolkas)
                {
                    // Shelves without a third child are skipped.
                    if (par.transform.childCount < 3)
                        continue;

                    Vector3 pos = par.transform.GetChild(2).localPosition;
                    Vector3 posPar = par.transform.localPosition;
                    if (z > 0) {
                        pos.z -= 159.9f;
                        posPar.z += 160;
                        Debug.Log("pos: " + pos.z + " posPar: " + posPar.z + " -");
                    }
                    else
                    {
                        pos.z += 159.9f;
                        posPar.z -= 160;
                        Debug.Log("pos: " + pos.z + " posPar: " + posPar.z + " +");
                    }
                        
                   
                    par.transform.GetChild(2).localPosition = pos;
                    par.transform.localPosition = posPar;
                }
            }
            
        }

        void addChildToList(List<GameObject> listOfPolkas)
        {
            for (int i = 0; i < polkaCount; i++)
                listOfPolkas.Add(_go.transform.GetChild(i).gameObject);
        }

        /// <summary>
        /// With direction true, the first shelf goes after the last, one spacing lower and 25
        /// higher in Z. With false, the last shelf goes before the first, one spacing higher and 25
        /// lower in Z. In both cases the third children move 25 the opposite way in Z, and only
        /// when both shelves have one.
        /// </summary>
        void replacePolka(List<GameObject> listOfPolkas, bool direction)
        {
            var first = listOfPolkas[0];
            var last = listOfPolkas[listOfPolkas.Count - 1];
            if (!direction)
            {
                listOfPolkas.Insert(0, last);
                listOfPolkas.RemoveAt(listOfPolkas.Count - 1);

                last.transform.localPosition = new Vector3(last.transform.localPosition.x, first.transform.localPosition.y + distanseBetnweenPolka, first.transform.localPosition.z - 25);

                if(last.transform.childCount > 2 && first.transform.childCount > 2)
                {
                    Vector3 posLast = last.transform.GetChild(2).transform.localPosition;
                    posLast.z = first.transform.GetChild(2).transform.localPosition.z + 25;
                    last.transform.GetChild(2).transform.localPosition = posLast;

                    checkPosition(last.transform.GetChild(2).localPosition.z);
                }

                    
            }
            else
            {
                    listOfPolkas.Insert(listOfPolkas.Count, first);
                    listOfPolkas.RemoveAt(0);

                    first.transform.localPosition = new Vector3(first.transform.localPosition.x, last.transform.localPosition.y - distanseBetnweenPolka, last.transform.localPosition.z + 25);

                
                if (last.transform.childCount > 2 && first.transform.childCount > 2)
                {
                    Vector3 posFirst = first.transform.GetChild(2).transform.localPosition;
                    posFirst.z = last.transform.GetChild(2).transform.localPosition.z - 25;
                    first.transform.GetChild(2).transform.localPosition = posFirst;

                    checkPosition(first.transform.GetChild(2).localPosition.z);
                }

            }
            LastElement.Value = listOfPolkas[0];
        }

        /// <summary>
        /// Returns (cur - last) / (first + last); for example, first 10, last 2 and cur 6 give 4 /
        /// 12, about 0.33.
        /// </summary>
        float normalize(float first, float last, float cur)
        {
            return (cur - last) / (first + last);
        }

        // Code that runs every frame...
        public override void OnUpdate()
        {
        
            if (InputMT._GetMouseButton())
            {

                if (!setStartMousePos)
                {
                    setStartMousePos = true;
                    deltaY = Camera.main.ScreenToWorldPoint(InputMT.mousePosition).y;
                }

                if (Mathf.Abs(InputMT.mousePosition.y - deltaY) > 0)
                {
                    mousePos = Camera.main.ScreenToWorldPoint(InputMT.mousePosition);
                    // The collider center moves by the negated pointer delta, opposite to the move
                    // applied to the owner's local position.
                    boxPos.y -= mousePos.y - deltaY;
                    bc.center = boxPos;
                    
                    _pos.y += mousePos.y - deltaY;
                    deltaY = mousePos.y;
                    _go.transform.localPosition = _pos;

                   
                    // At most one shelf moves per update, so a jump across several spacings is
                    // caught up over the following updates.
                    if (_go.transform.localPosition.y >= distanseBetnweenPolka * countOfTeleport - 75)
                    {
                        countOfTeleport++;
                        replacePolka(listOfPolkas, true);
                    }
                    else if (_go.transform.localPosition.y < distanseBetnweenPolka * (countOfTeleport - 1) - 75)
                    {
                        countOfTeleport--;
                        replacePolka(listOfPolkas, false);
                    }

                }

            }
            else
            {
                // Releasing the button ends the drag: SendEvent is broadcast and the action
                // finishes.
                Fsm.BroadcastEvent(SendEvent, false);
                Finish();
            }
        }



    }
}
