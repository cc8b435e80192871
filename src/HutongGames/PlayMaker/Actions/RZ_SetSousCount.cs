/*
 * Cuts a rectangle into two or three pieces by rewriting the meshes of Parent's children. For each
 * child i, its MeshFilter mesh and the mesh on its own first child are rebuilt from a shared
 * eight-vertex layout sized by child 0's renderer bounds. The triangle list picks out the piece's
 * region. CutSous then re-centres each mesh on the average of the chosen vertices and moves the
 * transform by that offset. ColorCount values other than 2 and 3 change nothing.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("FF2_Dev")]
	public class RZ_SetSousCount : FsmStateAction
	{
        public FsmInt ColorCount;
        public FsmGameObject Parent;

        public override void OnEnter()
        {
            GameObject go = Parent.Value;
            // Half extents come from child 0's world-space bounds, so every piece is cut from a
            // rectangle of that size. Example: bounds 2 by 1 give x 1 and y 0.5.
            float x = go.transform.GetChild(0).GetComponent<MeshRenderer>().bounds.size.x / 2;
            float y = go.transform.GetChild(0).GetComponent<MeshRenderer>().bounds.size.y / 2;

            switch (ColorCount.Value)
            {
                case 0: break;
                case 1: break;
                // Two pieces split along the diagonal from top-left to bottom-right. Triangle
                // 0,1,2 is the upper-right half and 3,0,2 the lower-left.
                case 2:

                    // MeshFilter.mesh returns a mesh instance owned by that filter, so rewriting
                    // it leaves any shared mesh asset unchanged.
                    CutSous(go.transform.GetChild(0).gameObject.GetComponent<MeshFilter>().mesh, go.transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<MeshFilter>().mesh, new Vector2(x,y), new int[] { 0, 1, 2 }, new int[] { 0, 1, 2 }, go.transform.GetChild(0).gameObject);
                    CutSous(go.transform.GetChild(1).gameObject.GetComponent<MeshFilter>().mesh, go.transform.GetChild(1).transform.GetChild(0).gameObject.GetComponent<MeshFilter>().mesh, new Vector2(x, y), new int[] { 3, 0, 2 }, new int[] { 0, 3, 2 }, go.transform.GetChild(1).gameObject);
                    Finish();
                    break;
                // Three pieces are cut. The upper-left region is top-left corner, top point,
                // centre and left-middle. The lower-left region is bottom-left corner,
                // left-middle, centre and bottom point. The right region is the pentagon from the
                // top and bottom points at 0.7 of the half width, through the centre, to the right
                // corners.
                case 3:
                    CutSous(go.transform.GetChild(0).gameObject.GetComponent<MeshFilter>().mesh, go.transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<MeshFilter>().mesh, new Vector2(x, y), new int[] { 0, 7, 6, 0, 4, 7 }, new int[] { 0, 4, 6, 7 }, go.transform.GetChild(0).gameObject);
                    CutSous(go.transform.GetChild(1).gameObject.GetComponent<MeshFilter>().mesh, go.transform.GetChild(1).transform.GetChild(0).gameObject.GetComponent<MeshFilter>().mesh, new Vector2(x, y), new int[] { 3, 6, 7, 3, 7, 5 }, new int[] { 3, 5, 6, 7 }, go.transform.GetChild(1).gameObject);
                    CutSous(go.transform.GetChild(2).gameObject.GetComponent<MeshFilter>().mesh, go.transform.GetChild(2).transform.GetChild(0).gameObject.GetComponent<MeshFilter>().mesh, new Vector2(x, y), new int[] { 5, 7, 4, 5, 4, 1, 5, 1, 2 }, new int[] { 1, 2, 4, 5, 7 }, go.transform.GetChild(2).gameObject);
                    Finish();
                    break;
                default: break;
            }
            // Reached for every ColorCount, so the action ends on entry even when nothing was cut.
            Finish();
        }


        /// <summary>
        /// The piece mesh and the blick mesh get the same treatment. Build the layout, average the
        /// vertices listed in pieceVerts, and assign triangles and UVs. Then replace the vertices
        /// with the layout shifted by minus that average, so the mesh origin sits at the piece's
        /// middle.
        /// </summary>
        void CutSous(Mesh mesh, Mesh blick, Vector2 bounds, int[] triangles, int[] pieceVerts, GameObject piece)
        {
            Vector3 vertexSum = new Vector3();
            // With half extents bx and by, vertices 0 to 3 are the corners clockwise from
            // top-left. Vertices 4 and 5 sit on the top and bottom edges at 0.7·bx, 6 is the
            // middle of the left edge and 7 is the centre. Vector2 values convert to Vector3 with
            // z 0.
            mesh.vertices = new Vector3[] { new Vector2(-bounds.x, bounds.y  ),
                                                 new Vector2( bounds.x, bounds.y ),
                                                 new Vector2( bounds.x, -bounds.y  ),
                                                 new Vector2(-bounds.x, -bounds.y ),
                                                 new Vector2(bounds.x * 0.7f, bounds.y  ),
                                                 new Vector2(bounds.x * 0.7f, -bounds.y ) ,
                                                 new Vector2(-bounds.x, 0),
                                                 new Vector2(0, 0)};

            // Example: case 2 with half extents 1 and 0.5. Piece 0 averages (-1,0.5), (1,0.5) and
            // (1,-0.5), giving a centre of (0.333, 0.167).
            for (int u = 0; u < pieceVerts.Length; u++)
            {
                vertexSum += mesh.vertices[pieceVerts[u]];
            }
            Vector3 center = new Vector3(vertexSum.x / pieceVerts.Length, vertexSum.y / pieceVerts.Length, 0);
            // Triangles are assigned after the eight-vertex array exists, so every index refers to
            // a valid vertex; the UV array also needs eight entries.
            mesh.triangles = triangles;
            // UVs map the layout linearly, with u = (x/bx + 1)/2 and v = (y/by + 1)/2. So the
            // 0.7·bx points land at u 0.85 and the centre at (0.5, 0.5).
            mesh.uv = new Vector2[] { new Vector2(0, 1f),
                                      new Vector2(1f, 1f),
                                      new Vector2(1f, 0),
                                      new Vector2(0, 0),
                                        new Vector2(0.85f, 1),
                                          new Vector2(0.85f, 0),
                                            new Vector2(0, 0.5f),
                                              new Vector2(0.5f, 0.5f)};

            // Shifting by the centre keeps the shape and the UVs but moves the pivot, which is why
            // the transform is offset below.
            mesh.vertices = new Vector3[] { new Vector2(-bounds.x- center.x, bounds.y- center.y),
                                                 new Vector2( bounds.x- center.x, bounds.y - center.y),
                                                 new Vector2( bounds.x- center.x, -bounds.y  - center.y),
                                                 new Vector2(-bounds.x- center.x, -bounds.y - center.y),
                                                 new Vector2(bounds.x * 0.7f- center.x, bounds.y  - center.y),
                                                 new Vector2(bounds.x * 0.7f- center.x, -bounds.y  - center.y) ,
                                                 new Vector2(-bounds.x- center.x, 0- center.y),
                                                 new Vector2(0- center.x, 0- center.y)};
            // Offsets the transform on x and y by the centre divided by the piece's lossyScale; z
            // is untouched.
            piece.transform.position += new Vector3(center.x / piece.transform.lossyScale.x, center.y / piece.transform.lossyScale.y, 0);
            vertexSum = new Vector3();
            blick.vertices = new Vector3[] { new Vector2(-bounds.x, bounds.y ),
                                                 new Vector2( bounds.x,bounds.y  ),
                                                 new Vector2( bounds.x, -bounds.y  ),
                                                 new Vector2(-bounds.x,-bounds.y ),
                                                 new Vector2(bounds.x * 0.7f, bounds.y  ),
                                                 new Vector2(bounds.x * 0.7f,-bounds.y ) ,
                                                 new Vector2(-bounds.x, 0),
                                                 new Vector2(0, 0)};

            for (int u = 0; u < pieceVerts.Length; u++)
            {
                vertexSum += blick.vertices[pieceVerts[u]];
            }
            // The blick centre comes from the same layout and pieceVerts, so it equals the piece's
            // centre.
            center = new Vector3(vertexSum.x / pieceVerts.Length, vertexSum.y / pieceVerts.Length, 0);
            blick.vertices = new Vector3[] { new Vector2(-bounds.x, bounds.y ),
                                                 new Vector2( bounds.x, bounds.y ),
                                                 new Vector2( bounds.x, -bounds.y),
                                                 new Vector2(-bounds.x, -bounds.y ),
                                                 new Vector2(bounds.x * 0.7f, bounds.y ),
                                                 new Vector2(bounds.x * 0.7f,- bounds.y  ) ,
                                                 new Vector2(-bounds.x, 0 ),
                                                 new Vector2(0, 0)};
            blick.triangles = triangles;
            blick.uv = new Vector2[] { new Vector2(0,  1f),
                                      new Vector2(1f, 1f),
                                      new Vector2(1f, 0 ),
                                      new Vector2(0,  0),
                                        new Vector2(0.85f, 1),
                                          new Vector2(0.85f, 0),
                                            new Vector2(0, 0.5f),
                                              new Vector2(0.5f, 0.5f)};

            blick.vertices = new Vector3[] { new Vector2(-bounds.x- center.x, bounds.y- center.y),
                                                 new Vector2( bounds.x- center.x, bounds.y - center.y ),
                                                 new Vector2( bounds.x- center.x, -bounds.y - center.y ),
                                                 new Vector2(-bounds.x- center.x, -bounds.y - center.y),
                                                 new Vector2(bounds.x * 0.7f- center.x, bounds.y - center.y ),
                                                 new Vector2(bounds.x * 0.7f- center.x, -bounds.y - center.y) ,
                                                 new Vector2(-bounds.x- center.x, 0- center.y),
                                                 new Vector2(0- center.x, 0 - center.y)};
            // The child holding the blick mesh is moved the same way, using its own lossyScale.
            piece.transform.GetChild(0).transform.position += new Vector3(center.x / piece.transform.GetChild(0).transform.lossyScale.x, center.y / piece.transform.GetChild(0).transform.lossyScale.y, 0);
        }
    }
}
