/*
 * Checks whether a drawn stroke matches the expected cut line for the current Iteration. It maps
 * the stroke's start (inX, inY) and end (outX, outY) from 0..1 view fractions into fractions of
 * the owner's renderer bounds, then extends the stroke to where its line crosses the unit square.
 * Those two crossings are compared with the expected pair taken from point1..point6. The crossings
 * and their midpoint are stored, and then exactly one of goodResult, badResult or noResult is sent
 * before finishing.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Mesh_Sliser")]
    public class Caltavel_MeshSliser_VerifyInOutPoints : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmInt Iteration;

        public FsmVector2 point1;
        public FsmVector2 point2;
        public FsmVector2 point3;
        public FsmVector2 point4;
        public FsmVector2 point5;
        public FsmVector2 point6;

        public FsmFloat inX;
        public FsmFloat inY;

        public FsmFloat outX;
        public FsmFloat outY;
        public FsmFloat maxNormalizzedDistance;

        public FsmVector2 storeIn;
        public FsmVector2 storeOut;
        public FsmVector2 storeCenter;
        public FsmBool MouseEnter;

        public FsmEvent goodResult;
        public FsmEvent badResult;
        public FsmEvent noResult;

        private Vector2 center;
        private Vector2 pIn;
        private Vector2 pOut;
        private Vector2 p1;
        private Vector2 p2;
        public override void OnEnter()
        {
            // Picks the expected pair for this Iteration. Any other value keeps the pair from the
            // previous entry, or zeros on the first entry.
            switch (this.Iteration.Value)
            {
                case 0:
                    this.p1 = this.point1.Value;
                    this.p2 = this.point2.Value;
                    break;
                case 1:
                    this.p1 = this.point3.Value;
                    this.p2 = this.point4.Value;
                    break;
                case 2:
                    this.p1 = this.point5.Value;
                    this.p2 = this.point6.Value;
                    break;
            }

            GameObject go = base.Fsm.GetOwnerDefaultTarget(this.owner);
            this.center = (p1 + p2) / 2f;

            // Renderer bounds are in world space, so the stroke ends are first turned into world
            // units and then normalized against these bounds.
            Bounds b = go.GetComponent<MeshRenderer>().bounds;
            Vector3 min = b.min;
            Vector3 max = b.max;
            // Half height and half width of the orthographic view. An input of 0 maps to -x and 1
            // maps to +x around the world origin, and the result is then taken as a fraction of
            // the bounds. Example: with bounds x from -2 to 2, world x 1 becomes (1 + 2) / 4 =
            // 0.75.
            float y = Camera.main.orthographicSize;
            float x = y * Camera.main.aspect;
            float relX = (inX.Value * x * 2f) - x;
            relX = (relX - min.x) / (max.x - min.x);
            float relY = (inY.Value * y * 2f) - y;
            relY = (relY - min.y) / (max.y - min.y);
            this.pIn = new Vector2(relX, relY);

            relX = (outX.Value * x * 2f) - x;
            relX = (relX - min.x) / (max.x - min.x);
            relY = (outY.Value * y * 2f) - y;
            relY = (relY - min.y) / (max.y - min.y);
            this.pOut = new Vector2(relX, relY);

            x = this.pOut.x - this.pIn.x;
            y = this.pOut.y - this.pIn.y;

            // Vertical and horizontal strokes are handled apart because the general case divides
            // by the x difference and then by the slope.
            if (x == 0f)
            {
                this.pIn = new Vector2(this.pIn.x, 0f);
                this.pOut = new Vector2(this.pOut.x, 1f);
                base.Finish();
            }
            else if (y == 0f)
            {
                this.pIn = new Vector2(0f, this.pIn.y);
                this.pOut = new Vector2(1f, this.pOut.y);
            } else
            {
                float t = y / x;
                float bottomX = 0f;
                float topX = 0f;
                float leftY = 0f;
                float rightY = 0f;
                x = 1f;
                y = 1f;

                // Offset of the stroke midpoint from the unit square's centre, which makes the
                // formulas below those of the mesh action with width and height 1. Example:
                // (0.25,0.25) to (0.75,0.75) gives slope 1 and offset (0,0). There bottomX = 0 and
                // topX = 1 fail the strict tests, so the stroke extends to (0,0) and (1,1).
                Vector2 center = (this.pIn + this.pOut - Vector2.one) / 2f;

                bottomX = (center.x + x / 2f - (center.y + y / 2f) / t) / x;
                topX = (center.x + x / 2f + (y / 2f - center.y) / t) / x;
                leftY = (center.y + y / 2f - (center.x + x / 2f) * t) / y;
                rightY = (center.y + y / 2f + (x / 2f - center.x) * t) / y;

                // bottomX/topX are the bottom and top crossings, leftY/rightY the left and right
                // ones. A rising line runs from the bottom or left edge to the top or right edge, a
                // falling one from the top or left edge to the bottom or right edge.
                if (t > 0f)
                {
                    if (bottomX > 0f && bottomX < 1f)
                    {
                        this.pIn = new Vector2(bottomX, 0f);
                    }
                    else
                    {
                        this.pIn = new Vector2(0f, leftY);
                    }
                    if (topX > 0f && topX < 1f)
                    {
                        this.pOut = new Vector2(topX, 1f);
                    }
                    else
                    {
                        this.pOut = new Vector2(1f, rightY);
                    }
                }
                else
                {
                    if (topX > 0f && topX < 1f)
                    {
                        this.pIn = new Vector2(topX, 1f);
                    }
                    else
                    {
                        this.pIn = new Vector2(0f, leftY);
                    }
                    if (bottomX > 0f && bottomX < 1f)
                    {
                        this.pOut = new Vector2(bottomX, 0f);
                    }
                    else
                    {
                        this.pOut = new Vector2(1f, rightY);
                    }
                }
            }

            storeIn.Value = this.pIn;
            storeOut.Value = this.pOut;

            this.storeCenter.Value = (pIn + pOut) / 2f;
            float offset = this.maxNormalizzedDistance.Value;

            // A match needs each crossing strictly within maxNormalizzedDistance of one expected
            // point, in either order, so the stroke's direction does not matter.
            if (((pIn - p1).magnitude < offset && (pOut - p2).magnitude < offset)
                    || ((pIn - p2).magnitude < offset && (pOut - p1).magnitude < offset))
            {           
                    // Without MouseEnter the result is noResult whether or not the line matched.
                    // With it, a match sends goodResult and a miss sends badResult.
                    if (this.MouseEnter.Value)
                    {
                        base.Fsm.Event(this.goodResult);
                    }
                    else
                    {
                        base.Fsm.Event(this.noResult);
                    }
            }
            else if (this.MouseEnter.Value)
            {
                base.Fsm.Event(this.badResult);
            }
            else
            {
                base.Fsm.Event(this.noResult);
            }
            base.Finish();

        }
    }
}
