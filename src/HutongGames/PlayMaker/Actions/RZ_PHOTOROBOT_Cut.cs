/*
 * Cuts the owner's mesh into three horizontal strips, each a clone with a new four-vertex quad and
 * the matching UV band. Each strip is wrapped in a place object named by its index. The place gets
 * three slot children that run the piece template, holds the strip in its first slot, and runs the
 * place template itself. Optionally, each strip is also cloned as a transparent copy under
 * trashParent.
 */
#region Usings

using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

#endregion

namespace HutongGames.PlayMaker.Actions
{
public class RZ_PHOTOROBOT_Cut : FsmStateAction
{
    public FsmOwnerDefault gameObject;
    public FsmTemplate pieceTemplate;
    public FsmTemplate placeTemplate;
    public FsmGameObject trashParent;
    /// <summary>
    /// With 3 strips, the three cases in GetIndexes give bands that meet and together span 0 to 1.
    /// </summary>
    private FsmInt piecesCount = 3;

    /// <summary>
    /// This value is half the height of the middle strip, in mesh units.
    /// </summary>
    public FsmFloat divideIndex = 50;
   
    public FsmBool createTrash;
    public FsmBool addCollider;

    public override void OnEnter()
    {
       GameObject source = base.Fsm.GetOwnerDefaultTarget(this.gameObject);

        GameObject place, trashPiece, piece;

        // The grandparent's local scale is baked into the new vertices, and the strip's y position
        // is divided by it.
        Vector3 scale =source.transform.parent.parent.localScale;

        float index1, index2;
        for (int i = 1; i <= this.piecesCount.Value; i++)
        {         
            piece = UnityEngine.Object.Instantiate(source, Vector3.zero, Quaternion.identity);

            Mesh mesh = piece.GetComponent<MeshFilter>().mesh;
            
            GetIndexes(mesh, out index1, out index2, i);

            // midY is the band's center in mesh y. Example: bounds min -300, size 600 and band
            // 0.583 to 1 give bottom 50, top 300 and midY 175.
            float midY = (mesh.bounds.min.y + mesh.bounds.size.y * index1 + (mesh.bounds.min.y + mesh.bounds.size.y * index2)) / 2f;

            // The array is built from the old bounds before the assignment. Vertices are measured
            // from midY, in the order bottom-left, top-left, top-right, bottom-right.
            mesh.vertices = new Vector3[]
                                {
                                new Vector3(mesh.bounds.min.x * scale.x,scale.y * (mesh.bounds.min.y + mesh.bounds.size.y * index1 - midY) ,0),
                                new Vector3(mesh.bounds.min.x * scale.x,scale.y * (mesh.bounds.min.y + mesh.bounds.size.y * index2 - midY),0),
                                new Vector3(mesh.bounds.max.x * scale.x,scale.y * (mesh.bounds.min.y + mesh.bounds.size.y * index2 -midY) ,0),
                                new Vector3(mesh.bounds.max.x * scale.x,scale.y * (mesh.bounds.min.y + mesh.bounds.size.y * index1-midY),0)
                                };
            mesh.uv = new Vector2[]
                                {
                                new Vector2(0,index1),
                                new Vector2(0,index2),
                                new Vector2(1,index2),
                                new Vector2(1,index1)
                                };
            // The triangles are wound clockwise as seen from negative z, which Unity draws as the
            // front.
            mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
            mesh.RecalculateBounds();

            piece.transform.parent = base.Fsm.GetOwnerDefaultTarget(this.gameObject).transform.parent;
            piece.transform.localPosition = new Vector3(0,midY/scale.y,0);

            piece.transform.name = source.transform.name + "_" + i;

            if (this.addCollider.Value)
            {
                BoxCollider bcol = piece.AddComponent<BoxCollider>();
                bcol.size = new Vector3(mesh.bounds.size.x, mesh.bounds.size.y, 1);

                bcol.enabled = false;
            }
           
            place = new GameObject();
            place.transform.parent = piece.transform.parent;
            place.name = i.ToString();

            // Slots are named 1_PLACE, 2_PLACE and 3_PLACE, and each gets the piece template.
            for (int j = 0; j < piecesCount.Value; j++)
            {
                var slotFsm = new GameObject()
                {
                    name = (j + 1).ToString() + "_PLACE",
                    transform =
					{
						parent = place.transform,
						localPosition = Vector3.zero
					}
                }.AddComponent<PlayMakerFSM>();

                slotFsm.SetFsmTemplate(pieceTemplate);
            }

            // Place 1 sits half a strip below its strip, place 2 at it, and place 3 half a strip
            // above.
            if (i == 1)
                place.transform.position = new Vector3(piece.transform.position.x, piece.transform.position.y - mesh.bounds.size.y / 2 * piece.transform.lossyScale.y, piece.transform.position.z);

            if (i == 2)
                place.transform.position = new Vector3(piece.transform.position.x,piece.transform.position.y, piece.transform.position.z);
            if(i==3)
               place.transform.position = new Vector3(piece.transform.position.x, piece.transform.position.y + mesh.bounds.size.y / 2 * piece.transform.lossyScale.y, piece.transform.position.z);

            // Setting parent keeps the strip's world position while moving it into 1_PLACE.
            piece.transform.parent = place.transform.GetChild(0);

            PlayMakerFSM placeFsm= place.AddComponent<PlayMakerFSM>();
            placeFsm.SetFsmTemplate(placeTemplate);


            if (createTrash.Value)
            {
                trashPiece = UnityEngine.Object.Instantiate(piece, Vector3.zero, Quaternion.identity);

                Color col = new Color(1f, 1f, 1f, 0f);
                // The copy is white with zero alpha, and its name is reset to drop the clone
                // suffix.
                trashPiece.GetComponent<MeshRenderer>().material.color = col;

                trashPiece.transform.name = piece.transform.name;

                // While trashParent has fewer than three children, a child named by the strip
                // index is created; later runs reuse child i-1.
                if (trashParent.Value.transform.childCount < piecesCount.Value)
                {
                    GameObject trash = new GameObject();

                    trash.transform.name = i.ToString();
                    trash.transform.parent = trashParent.Value.transform;
                    trash.transform.localPosition = Vector3.zero;

                    trashPiece.transform.parent = trash.transform;
                    trashPiece.transform.localPosition = Vector3.zero;
                }
                else
                {
                    trashPiece.transform.parent = trashParent.Value.transform.GetChild(i - 1);
                    trashPiece.transform.localPosition = Vector3.zero;
                }        
            }              
        }

        Finish();
    }

    /// <summary>
    /// Chooses the UV band for strip i: strip 1 is the top, strip 2 the middle, and the default the
    /// bottom. With height 600 and divideIndex 50, the bands are 0.583 to 1, 0.417 to 0.583, and 0
    /// to 0.417.
    /// </summary>
    private void GetIndexes(Mesh m, out float index1, out float index2, int i)
    {
        switch (i)
        {
            case 1:
                index1 = 0.5f + divideIndex.Value / m.bounds.size.y;
                index2 = (float)(piecesCount.Value + 1 - i) / piecesCount.Value;
                break;
            case 2:
                index1 = 0.5f - divideIndex.Value / m.bounds.size.y;
                index2 = 0.5f + divideIndex.Value / m.bounds.size.y;
                break;
            default:
                index1 = 1f - (float)(i) / piecesCount.Value;
                index2 = 0.5f - divideIndex.Value / m.bounds.size.y;
                break;
        }
    }
}
}
