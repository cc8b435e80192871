/*
 * Lays out items on a plate, once, on entry. The plate is the first child of the owner's parent,
 * and the items are the children of that parent's second child. One, two or three items get fixed
 * local positions spaced by the first item's collider width times its X scale. More items are
 * spread across the plate mesh's width in world space, alternating up and down and forward and
 * back in Z.
 */
using HutongGames.PlayMaker;
using UnityEngine;
namespace HutongGames.PlayMaker.Actions
{
    public class AN_HOL_OnTarelka : FsmStateAction
    {
        public FsmOwnerDefault owner;

        GameObject _tarelka, _parent;
        MeshFilter _mf;
        float _size;
        int _countOfChild;
        float _delta;
        Vector3 position;
        float _leftPoint;
        int tilt = 92;
        public override void OnEnter()
        {
            _tarelka = Fsm.GetOwnerDefaultTarget(owner).transform.parent.GetChild(0).gameObject;
            _parent = _tarelka.transform.parent.GetChild(1).gameObject;
            position = _tarelka.transform.position;
            _mf = _tarelka.GetComponent<MeshFilter>();
            _size = _mf.mesh.bounds.size.x;
            // The left edge is the plate's world X minus half the mesh's local X size, without
            // applying scale.
            _leftPoint = position.x - _size/2;
            _countOfChild = _parent.transform.GetChildCount();
            // Each item gets an equal slice of the width; a plate 400 wide with 5 items gives 80
            // per item.
            _delta = _size / _countOfChild;

            for (int i = 0; i < _countOfChild; i++)
            {
                // Counts of 1 to 3 are laid out entirely on the first pass and then leave the
                // loop.
                if (_countOfChild == 1)
                {
                     _parent.transform.GetChild(0).transform.localPosition = new Vector3(0, 50, -500);
                    break;
                }
                if (_countOfChild == 2)
                {
                    // Two items sit half a scaled collider width either side of center; width 100
                    // and scale 2 put them at X -100 and 100.
                    _parent.transform.GetChild(0).transform.localPosition = new Vector3(-_parent.transform.GetChild(0).GetComponent<BoxCollider>().size.x * _parent.transform.GetChild(0).transform.localScale.x/2, 50, -500);
                    _parent.transform.GetChild(1).transform.localPosition = new Vector3(_parent.transform.GetChild(0).GetComponent<BoxCollider>().size.x * _parent.transform.GetChild(0).transform.localScale.x/2, 50, -500);
                    break;
                }
                if (_countOfChild == 3)
                {
                    _parent.transform.GetChild(0).transform.localPosition = new Vector3(-_parent.transform.GetChild(0).GetComponent<BoxCollider>().size.x * _parent.transform.GetChild(0).transform.localScale.x, 50, -500);
                    _parent.transform.GetChild(1).transform.localPosition = new Vector3(0, 50, -500);
                    _parent.transform.GetChild(2).transform.localPosition = new Vector3(_parent.transform.GetChild(0).GetComponent<BoxCollider>().size.x * _parent.transform.GetChild(0).transform.localScale.x, 50, -500);
                    break;
                }

                // The first item's collider height sets the lift: 100 when it is taller than 560,
                // otherwise 60.
                if (_parent.transform.GetChild(0).GetComponent<BoxCollider>().size.y > 560)
                {
                    // For example, with the plate at (0,0,0), width 400, 4 items and lift 60, item
                    // 0 goes to (-108, 90, -42) and item 1 to (-8, 30, -58).
                    _parent.transform.GetChild(i).transform.position = new Vector3(
                        (_leftPoint + _delta * i + tilt),
                        position.y + Mathf.Pow(-1, i) * 30 + 100,
                        position.z - 8 * Mathf.Pow(-1, (i + 1)) - 50);
                }
                else
                {
                    _parent.transform.GetChild(i).transform.position = new Vector3(
                        (_leftPoint + _delta * i + tilt),
                        position.y + Mathf.Pow(-1, i) * 30 + 60,
                        position.z - 8 * Mathf.Pow(-1, (i + 1)) - 50);
                }       
                
            }

            Finish();
        }
    }
}
