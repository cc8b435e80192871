/*
 * Reparents gameObject under parent and can zero its local position and rotation. When its name
 * contains BOOT, it also builds a pair from a copy of boots placed under parent. The partner is
 * found by its name under the last child of Food's first grandchild. Both objects are moved into
 * the copy at X offsets of -65 and 65. The copy is then shown and becomes gameObject's value.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class AN_CRE_setExcePos : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The Game Object to parent.")]
        public FsmGameObject gameObject;

        [Tooltip("The new parent for the Game Object.")]
        public FsmGameObject parent;
        public FsmGameObject Food;
        [Tooltip("Set the local position to 0,0,0 after parenting.")]
        public FsmBool resetLocalPosition;

        [Tooltip("Set the local rotation to 0,0,0 after parenting.")]
        public FsmBool resetLocalRotation;


        public FsmGameObject boots;
       



        public override void OnEnter()
        {
            if (gameObject.Value != null)
            {
                gameObject.Value.transform.parent = (parent.Value == null ? null : parent.Value.transform);

                if (resetLocalPosition.Value)
                {
                    gameObject.Value.transform.localPosition = Vector3.zero;
                }

                if (resetLocalRotation.Value)
                {
                    gameObject.Value.transform.localRotation = Quaternion.identity;
                }


            
                    if (gameObject.Value.name.Contains("BOOT"))
                    {
                    // The copy stays inactive until both objects are placed and their scale and
                    // rotation are set.
                    GameObject go = UnityEngine.GameObject.Instantiate(boots.Value);
                    var bootOffset = new Vector3(-65, 0, 0);
                    go.transform.SetParent(parent.Value == null ? null : parent.Value.transform);
                    go.SetActive(false);


                    
                    // The partner's name is the first six characters plus R, so the name needs at
                    // least six characters; ABCDEFL becomes ABCDEFR.
                    string partnerName = gameObject.Value.name.Substring(0, 6);
                    partnerName += 'R';

                    
                    var goodsParent = Food.Value.transform.GetChild(0).GetChild(0).GetChild(Food.Value.transform.GetChild(0).GetChild(0).childCount - 1).gameObject;



                    // OBUV, its second child and the partner must all exist there, because each
                    // lookup result is used directly.
                    var sameBoot = goodsParent.transform.FindChild("OBUV").GetChild(1).FindChild(partnerName).gameObject;



                    go.name = "boots" + sameBoot.name;
                    sameBoot.transform.parent = go == null ? null : go.transform;
                    gameObject.Value.transform.parent = go == null ? null : go.transform;

                    // Relative to the copy, the partner sits at X 65 and the moved object at X
                    // -65.
                    sameBoot.transform.localPosition = -bootOffset;

                    gameObject.Value.transform.localPosition = bootOffset;
                    go.transform.localPosition = Vector3.zero;
                    // Child 0 is mirrored on X by a scale of (-1,1,1), while child 1 gets unit
                    // scale.
                    go.transform.GetChild(1).transform.localScale = Vector3.one;
                    go.transform.GetChild(0).transform.localScale = new Vector3(-1, 1, 1);
                    go.transform.GetChild(0).transform.localRotation = Quaternion.identity;
                    go.transform.GetChild(1).transform.localRotation = Quaternion.identity;
                    Debug.Log(go.transform.GetChild(1).transform.localRotation);

                    go.transform.GetChild(0).gameObject.SetActive(true);
                    go.transform.GetChild(1).gameObject.SetActive(true);
                    go.transform.rotation = Quaternion.identity;
                    go.SetActive(true);
                    // Later actions that read gameObject now get the pair's container instead of
                    // the original item.
                    gameObject.Value = go;
                    }
            }


            Finish();
        }


    }


}
