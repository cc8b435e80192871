/*
 * Builds a row of three slots under the owner, filling the second and third slots with random
 * pieces drawn from a global storage object. For owners named 1, 2 or 3, it then adds a box
 * collider and spreads the slots horizontally. For 1 and 3, it also rescales each new piece so its
 * opaque width at the seam matches a reference object. GetAlphaPoints measures those widths by
 * copying a render texture into a readable texture and scanning one pixel row for alpha crossing
 * 0.7. A random change count, or 0 for owner 2, is published in the global int RN/PHO/ChangeCount.
 */
#region Usings

using System;
using System.Linq;

using UnityEngine;
using Debug = UnityEngine.Debug;

#endregion

namespace HutongGames.PlayMaker.Actions
{
public class RN_PHOTOROBOT_ReplacePieces : FsmStateAction
{
    GameObject trashStorage,trashPiece,piece,place,ownParent;

    string namesString = string.Empty;

    int counter = 0;
    bool repeatTest = false;

    public FsmFloat Xdistance;

    private enum piecePos { UP, CENTER, DOWN }

    private bool leftFound;
    private Texture2D tex;
    private RenderTexture rt;

    private Vector2 leftUpPoint;
    private Vector2 rightUpPoint;

    private Vector2 leftDownPoint;
    private Vector2 rightDownPoint;

    private Vector2[] mainPoints, points;
    private Vector3 vert;

    /// <summary>
    /// One of these values is drawn at random on entry for owners 1 and 3.
    /// </summary>
    private int[] changeCounts = { 1, 2, 4, 5, 7, 8 };
	public override void OnEnter()
    {    
        // The reference is the first grandchild of the parent's sixth child. Its CENTER scan
        // supplies the top span (indices 0 and 1) and the bottom span (indices 2 and 3) that new
        // pieces are fitted to.
        mainPoints = GetAlphaPoints(Owner.transform.parent.GetChild(5).GetChild(0).GetChild(0).gameObject, piecePos.CENTER);

        // Two passes fill owner children 1 and 2, and child 0 keeps its existing piece.
        for (int i = 0; i <2; i++)
        {
          
            trashStorage = FsmVariables.GlobalVariables.GetFsmGameObject("RN/PHO/Temp").Value.GetChildByName(Owner.name);

            // The loop exits only after a candidate passes both tests, so the storage must contain
            // at least one acceptable child.
            do
            {
                repeatTest = false;

                ownParent = Owner.transform.parent.gameObject;
                trashPiece = trashStorage.transform.GetChild(UnityEngine.Random.Range(0, trashStorage.transform.childCount)).gameObject;

                // Dropping the last character turns a name such as Face_2 into Face_. The
                // candidate is rejected if GetChildByName on the owner's parent finds Face_1,
                // Face_2 or Face_3.
                string baseName = trashPiece.name.Substring(0, trashPiece.name.Length - 1);

                if (ownParent.GetChildByName((baseName + 1)) != null ||
                    ownParent.GetChildByName((baseName + 2)) != null ||
                    ownParent.GetChildByName((baseName + 3)) != null) repeatTest = true;

            } while (trashPiece.name == Owner.transform.GetChild(0).name || repeatTest);
                
           
            // Reparenting takes the piece out of storage, so the second pass cannot draw the same
            // object again.
            trashPiece.transform.parent = Owner.transform.GetChild(i + 1);
            trashPiece.transform.localPosition = Vector3.zero;

            repeatTest = false;
            counter = 0;          
        }


        // Only owners named 1, 2 or 3 get a collider and layout; any other owner keeps just the
        // two new pieces.
        switch (this.Owner.name)
        {
            case "1":

                BoxCollider box = Owner.AddComponent<BoxCollider>();

                // A 300-high box centered at y 150 spans y 0 to 300 in the owner's space.
                box.size = new Vector3(Xdistance.Value, 300, 1f);
                box.center = new Vector3(0, 150, 0);
                
                int change = changeCounts[UnityEngine.Random.Range(0, changeCounts.Length)];

                for (int i = 0; i < 3; i++)
                {
                    place = Owner.transform.GetChild(i).gameObject;
                    piece = place.transform.GetChild(0).gameObject;

                    if(i>0)
                    {
                        // UP fills only indices 2 and 3. The x scale makes that span as wide as
                        // the reference's top span, so a 100-wide reference span and a 50-wide
                        // piece span give scale 2.
                        points = GetAlphaPoints(piece, piecePos.UP);

                        piece.transform.localScale = new Vector3(Vector2.Distance(mainPoints[0],mainPoints[1]) / Vector2.Distance(points[2], points[3]), piece.transform.localScale.y, piece.transform.localScale.z);
                                                
                        // The horizontal offset combines the reference's top-left x with the
                        // piece's measured left x, which is re-scaled by its lossy scale after the
                        // rescale above.
                        piece.transform.localPosition = new Vector3(mainPoints[0].x - ((points[2].x - piece.transform.position.x) * piece.transform.lossyScale.x + piece.transform.position.x), 0, 0);

                        // Slots are placed at x = -3X + 2iX, so with Xdistance 100, slot 1 goes to
                        // -100 and slot 2 to 100. The y value lifts the slot by half the mesh
                        // height divided by the piece's y scale.
                        place.transform.localPosition = new Vector3(-(Xdistance.Value * 3) + i * Xdistance.Value * 2, piece.GetComponent<MeshFilter>().mesh.bounds.size.y / 2 / piece.transform.localScale.y, 0);
                    }

                    FsmVariables.GlobalVariables.GetFsmInt("RN/PHO/ChangeCount").Value = change;
                }               
                break;
            case "2":
                BoxCollider box2 = Owner.AddComponent<BoxCollider>();

                box2.size = new Vector3(Xdistance.Value, 200, 1f);
                box2.center = new Vector3(0, 0, 0);
                box2.enabled = false;

                for (int i = 0; i < 3; i++)
                {
                    place = Owner.transform.GetChild(i).gameObject;
                    piece = place.transform.GetChild(0).gameObject;

                    if(i>0)
                    {
                        place.transform.localPosition = new Vector3(-(Xdistance.Value * 3) + i * Xdistance.Value * 2, 0, 0);
                    }

                    FsmVariables.GlobalVariables.GetFsmInt("RN/PHO/ChangeCount").Value = 0;

                }
                break;
            case "3":

                BoxCollider box3 = Owner.AddComponent<BoxCollider>();

                // This case mirrors owner 1: the box spans y -300 to 0, pieces are fitted at their
                // top row to the reference's bottom span, and slots are placed below the owner.
                box3.size = new Vector3(Xdistance.Value, 300, 1f);
                box3.center = new Vector3(0, -150, 0);

                int change3 = changeCounts[UnityEngine.Random.Range(0, changeCounts.Length)];

                for (int i = 0; i < 3; i++)
                {
                    place = Owner.transform.GetChild(i).gameObject;
                    piece = place.transform.GetChild(0).gameObject;
                    
                    if(i>0)
                    {
                        points = GetAlphaPoints(piece, piecePos.DOWN);

                        piece.transform.localScale = new Vector3(Vector2.Distance(mainPoints[2], mainPoints[3]) / Vector2.Distance(points[0], points[1]), piece.transform.localScale.y, piece.transform.localScale.z);

                        piece.transform.localPosition = new Vector3(mainPoints[2].x - ((points[0].x - piece.transform.position.x) * piece.transform.lossyScale.x + piece.transform.position.x),0 , 0);

                        place.transform.localPosition = new Vector3(-(Xdistance.Value * 3) + i * Xdistance.Value * 2, -(piece.GetComponent<MeshFilter>().mesh.bounds.size.y / 2 / piece.transform.localScale.y), 0);
                    }
                    else
                    {
                        // Slot 0's piece has its BoxCollider enabled if it has one;
                        // RZ_PHOTOROBOT_Cut adds such colliders disabled.
                        if (piece.GetComponent<BoxCollider>())
                        {
                            piece.GetComponent<BoxCollider>().enabled = true;
                        }
                    }

                    FsmVariables.GlobalVariables.GetFsmInt("RN/PHO/ChangeCount").Value = change3;
                }
                break;
        }        
		Finish ();
	}

    /// <summary>
    /// Finds where a horizontal row of the object's texture is opaque. Mesh vertex 1 sets both the
    /// scanned row and the left edge; for a quad built by RZ_PHOTOROBOT_Cut, that vertex is the
    /// top-left corner. The main texture must be a RenderTexture, or the cast throws. It is made
    /// active and copied with ReadPixels into a temporary Texture2D, which is destroyed before
    /// returning. Points come back as leftUp, rightUp, leftDown, rightDown, and any point that is
    /// not found stays zero.
    /// </summary>
    private Vector2[] GetAlphaPoints(GameObject go,piecePos pos)
    {
        leftFound = false;
        leftDownPoint = leftUpPoint = rightDownPoint = rightUpPoint = Vector2.zero;
        vert = go.transform.GetComponent<MeshFilter>().mesh.vertices[1];

        rt = (RenderTexture)go.GetComponent<MeshRenderer>().material.mainTexture;
        RenderTexture.active = rt;
        tex = new Texture2D(rt.width, rt.height);

        tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        tex.Apply();

        switch (pos)
        {
            case piecePos.UP:

                // Every third column is sampled. The first column with alpha of at least 0.7 sets
                // the left point, and the next with alpha of at most 0.7 sets the right point and
                // stops the scan. A column with alpha exactly 0.7 sets both points at once. With
                // height 512 and vert.y 100, the scanned row is 312.
                for (int i = 0; i <= tex.width; i += 3)
                {
                    if (tex.GetPixel(i, (int)Mathf.Round(rt.height - vert.y * 2)).a >= 0.7f && !leftFound)
                    {
                        // Each pixel column counts as one mesh unit from the left edge, times the
                        // lossy scale. With position 0, vert.x -150, scale 0.5 and column 30, x
                        // comes out as -60.
                        leftDownPoint = new Vector2(go.transform.position.x + vert.x * go.transform.lossyScale.x + i * go.transform.lossyScale.x, go.transform.position.y - vert.y);
                        leftFound = true;
                    }
                    if (tex.GetPixel(i, (int)Mathf.Round(rt.height - vert.y * 2)).a <= 0.7f && leftFound)
                    {
                        rightDownPoint = new Vector2(go.transform.position.x + vert.x * go.transform.lossyScale.x + i * go.transform.lossyScale.x, go.transform.position.y - vert.y);
                        leftFound = false;
                        break;
                    }
                }
                break;
            // CENTER scans the two rows at half the height plus and minus vert.y, without applying
            // the lossy scale.
            case piecePos.CENTER: // global center

                for (int i = 0; i <= tex.width; i += 3)
                {
                    if (tex.GetPixel(i, (int)Mathf.Round(rt.height / 2 + vert.y)).a >= 0.7f && !leftFound)
                    {
                        leftUpPoint = new Vector2(go.transform.position.x + vert.x + i, go.transform.position.y + vert.y);
                        leftFound = true;
                    }
                    if (tex.GetPixel(i, (int)Mathf.Round(rt.height / 2 + vert.y)).a <= 0.7f && leftFound)
                    {
                        rightUpPoint = new Vector2(go.transform.position.x + vert.x + i, go.transform.position.y + vert.y);
                        leftFound = false;
                        break;
                    }
                }

                for (int i = 0; i <= tex.width; i += 3)
                {
                    if (tex.GetPixel(i, (int)Mathf.Round(rt.height / 2 - vert.y)).a >= 0.7f && !leftFound)
                    {
                        leftDownPoint = new Vector2(go.transform.position.x + vert.x + i, go.transform.position.y - vert.y);
                        leftFound = true;
                    }
                    if (tex.GetPixel(i, (int)Mathf.Round(rt.height / 2 - vert.y)).a <= 0.7f && leftFound)
                    {
                        rightDownPoint = new Vector2(go.transform.position.x + vert.x + i, go.transform.position.y - vert.y);
                        leftFound = false;
                        break;
                    }
                }
                break;
            // DOWN scans row 2 * vert.y and fills only the top pair.
            case piecePos.DOWN:
                for (int i = 0; i <= tex.width; i += 3)
                {
                    if (tex.GetPixel(i, (int)Mathf.Round(vert.y * 2)).a >= 0.7f && !leftFound)
                    {
                        leftUpPoint = new Vector2(go.transform.position.x + vert.x * go.transform.lossyScale.x + i * go.transform.lossyScale.x, go.transform.position.y + vert.y);
                        leftFound = true;
                    }
                    if (tex.GetPixel(i, (int)Mathf.Round(vert.y * 2)).a <= 0.7f && leftFound)
                    {
                        rightUpPoint = new Vector2(go.transform.position.x + vert.x * go.transform.lossyScale.x + i * go.transform.lossyScale.x, go.transform.position.y + vert.y);
                        leftFound = false;
                        break;
                    }
                }
                break;
        }
        UnityEngine.Object.Destroy(tex);

       return new Vector2[] { leftUpPoint, rightUpPoint, leftDownPoint, rightDownPoint };
    }

    /// <summary>
    /// Picks a random child whose name is not yet in namesString and appends that name. The test is
    /// a substring match, so once 12 is recorded, a child named 1 also counts as picked.
    /// </summary>
    private void GetRandChild()
    {
        do
        {
            piece = Owner.transform.GetChild(UnityEngine.Random.Range(0, Owner.transform.childCount)).gameObject;

        } while (namesString.Contains(piece.name));

        namesString += piece.name;
    }
}
}
