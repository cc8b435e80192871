/*
 * Reads a cut line from the owner's material and publishes where it crosses the mesh's bounding
 * rectangle. The line is defined by an offset vector _PosScale and an angle _Angle, whose name
 * suffix is chosen by Iteration. OnEnter does all the work in one pass: the angle reduced modulo
 * 180 goes to alpha, and the two crossings go to one pair of point1..point6 as normalized
 * coordinates. The same crossings go to p1 and p2 as world positions. The pair used for Iteration
 * 0, 1 and 2 matches the slots Caltavel_MeshSliser_VerifyInOutPoints compares for the same
 * Iteration.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Mesh_Sliser")]
	public class Caltavel_MeshSliser_GetShaderProp : FsmStateAction
	{
        public FsmOwnerDefault owner;
        public FsmVector2 point1;
        public FsmVector2 point2;
        public FsmVector2 point3;
        public FsmVector2 point4;
        public FsmVector2 point5;
        public FsmVector2 point6;

        public FsmVector3 p1;
        public FsmVector3 p2;
        public FsmFloat alpha;
        public FsmInt Iteration;
        /// <summary>
        /// Suffix added to the shader property names. It is a field, so it survives between
        /// entries: an Iteration outside 0 to 2 reuses the last suffix, or on a first run leaves it
        /// null, which string concatenation treats as empty.
        /// </summary>
        private string Counter;
        /// <summary>
        /// Crossings in normalized rectangle coordinates, with (0,0) at the bounds minimum and
        /// (1,1) at the maximum.
        /// </summary>
        private Vector2 norm1;
        private Vector2 norm2;

        public override void OnEnter()
        {
            switch (this.Iteration.Value)
            {
                case 0:
                    this.Counter = string.Empty;
                    break;
                case 1:
                    this.Counter = "2";
                    break;
                case 2:
                    this.Counter = "3";
                    break;
            }

            GameObject go = base.Fsm.GetOwnerDefaultTarget(this.owner);
            Material material = go.GetComponent<Renderer>().material;
            // The x and y of _PosScale are the point the line passes through, given as an offset
            // from the rectangle centre in the same mesh units as the bounds.
            Vector4 v = material.GetVector("_PosScale" + this.Counter);
            float angle = material.GetFloat("_Angle" + this.Counter);
            // Float % keeps the dividend's sign: 200 becomes 20, but -30 stays -30, and a negative
            // angle then skips both flip blocks below.
            angle %= 180f;
            this.alpha.Value = angle;

            Mesh mesh = go.GetComponent<MeshFilter>().mesh;
            Vector2 min = mesh.bounds.min;
            Vector2 max = mesh.bounds.max;
            if (angle == 0f)
            {
                this.norm1 = new Vector2(0f, 0.5f + v.y / (max.y - min.y));
                this.norm2 = new Vector2(1f, 0.5f + v.y / (max.y - min.y));
                // Finish does not return, so execution carries on into the general tangent path
                // below, which overwrites norm1 and norm2.
                base.Finish();
            }
            if (angle == 90f)
            {
                this.norm1 = new Vector2(0.5f + v.x / (max.x - min.x), 1f);
                this.norm2 = new Vector2(0.5f + v.x / (max.x - min.x), 0f);
                base.Finish();
            }
            // Slope of the line, with the angle in degrees: 45 gives 1 and 135 gives -1.
            float t = Mathf.Tan(angle / 180f * Mathf.PI);
            float a = 0f;
            float b = 0f;
            float c = 0f;
            float d = 0f;
            float width = max.x - min.x;
            float height = max.y - min.y;
            // a and b are where the line meets the bottom and top edges, as fractions of the
            // width. c and d are where it meets the left and right edges, as fractions of the
            // height. All are measured from the bounds minimum. Example: width and height 2,
            // offset (0,0), angle 45 gives a = 0, b = 1, c = 0, d = 1.
            a = (v.x + width / 2f - (v.y + height / 2f) / t) / width;
            b = (v.x + width / 2f + (height / 2f - v.y) / t) / width;
            c = (v.y + height / 2f - (v.x + width / 2f) * t) / height;
            d = (v.y + height / 2f + (width / 2f - v.x) * t) / height;
            // A rising line enters through the bottom or left edge and leaves through the top or
            // right. A falling line enters through the top or left and leaves through the bottom
            // or right. The tests are strict, so a crossing exactly at a corner comes from the
            // side edge instead: the example above yields norm1 = (0,0) and norm2 = (1,1).
            if (t > 0f)
            {
                if (a > 0f && a < 1f)
                {
                    this.norm1 = new Vector2(a, 0f);
                }
                else
                {
                    this.norm1 = new Vector2(0f, c);
                }
                if (b > 0f && b < 1f)
                {
                    this.norm2 = new Vector2(b, 1f);
                }
                else
                {
                    this.norm2 = new Vector2(1f, d);
                }
            }
            else
            {
                if (a > 0f && a < 1f)
                {
                    this.norm1 = new Vector2(a, 1f);
                }
                else
                {
                    this.norm1 = new Vector2(0f, c);
                }
                if (b > 0f && b < 1f)
                {
                    this.norm2 = new Vector2(b, 0f);
                }
                else
                {
                    this.norm2 = new Vector2(1f, d);
                }
            }
            // Angles strictly between 90 and 180 get both y coordinates mirrored, and those
            // strictly between 135 and 180 also get both x coordinates mirrored.
            if (angle > 90f && angle < 180f)
            {
                this.norm1.y = 1f - this.norm1.y;
                this.norm2.y = 1f - this.norm2.y;
            }
            if (angle > 135f && angle < 180f)
            {
                this.norm1.x = 1f - this.norm1.x;
                this.norm2.x = 1f - this.norm2.x;
            }

            // Converts each normalized crossing back to mesh units from the bounds minimum,
            // multiplies it per axis by the object's lossyScale and then adds the world position.
            Vector2 end1 = min;
            end1.x += (max.x - min.x) * this.norm1.x;
            end1.y += (max.y - min.y) * this.norm1.y;
            end1.x *= go.transform.lossyScale.x;
            end1.y *= go.transform.lossyScale.y;

            Vector2 end2 = min;
            end2.x += (max.x - min.x) * this.norm2.x;
            end2.y += (max.y - min.y) * this.norm2.y;
            end2.x *= go.transform.lossyScale.x;
            end2.y *= go.transform.lossyScale.y;

            p1.Value = go.transform.position + (Vector3)end1;
            p2.Value = go.transform.position + (Vector3)end2;

            // Only Iteration 0, 1 or 2 writes a point pair. Any other value leaves point1..point6
            // unchanged, while alpha, p1 and p2 are still written.
            switch (this.Iteration.Value)
            {
                case 0:
                    this.point1.Value = this.norm1;
                    this.point2.Value = this.norm2;
                    break;
                case 1:
                    this.point3.Value = this.norm1;
                    this.point4.Value = this.norm2;
                    break;
                case 2:
                    this.point5.Value = this.norm1;
                    this.point6.Value = this.norm2;
                    break;
            }

            base.Finish();
        }

        /// <summary>
        /// Repeats the crossing calculation for a line through the rectangle centre; here the
        /// _PosScale offset enters only the 0 and 90 degree cases. It then creates an empty
        /// GameObject at the first world crossing, parents it under g and names it "new" followed
        /// by the angle.
        /// </summary>
        private void math(GameObject go, float angle, GameObject g)
        {
            Material material = go.GetComponent<Renderer>().material;
            Vector4 v = material.GetVector("_PosScale" + this.Counter);

            Mesh mesh = go.GetComponent<MeshFilter>().mesh;
            Vector2 min = mesh.bounds.min;
            Vector2 max = mesh.bounds.max;
            if (angle == 0f)
            {
                this.norm1 = new Vector2(0f, 0.5f + v.y / (max.y - min.y));
                this.norm2 = new Vector2(1f, 0.5f + v.y / (max.y - min.y));
                base.Finish();
            }
            if (angle == 90f)
            {
                this.norm1 = new Vector2(0.5f + v.x / (max.x - min.x), 1f);
                this.norm2 = new Vector2(0.5f + v.x / (max.x - min.x), 0f);
                base.Finish();
            }
            float t = Mathf.Tan(angle / 180f * Mathf.PI);
            float a = 0f;
            float b = 0f;
            float c = 0f;
            float d = 0f;
            float width = max.x - min.x;
            float height = max.y - min.y;
            a = (width / 2f - height / 2f / t) / width;
            b = (width / 2f + height / 2f / t) / width;
            c = (height / 2f - width / 2f * t) / height;
            d = (height / 2f + width / 2f * t) / height;
            if (t > 0f)
            {
                if (a > 0f && a < 1f)
                {
                    this.norm1 = new Vector2(a, 0f);
                }
                else
                {
                    this.norm1 = new Vector2(0f, c);
                }
                if (b > 0f && b < 1f)
                {
                    this.norm2 = new Vector2(b, 1f);
                }
                else
                {
                    this.norm2 = new Vector2(1f, d);
                }
            }
            else
            {
                if (a > 0f && a < 1f)
                {
                    this.norm1 = new Vector2(a, 1f);
                }
                else
                {
                    this.norm1 = new Vector2(0f, c);
                }
                if (b > 0f && b < 1f)
                {
                    this.norm2 = new Vector2(b, 0f);
                }
                else
                {
                    this.norm2 = new Vector2(1f, d);
                }
            }
            if (angle > 90f && angle < 180f)
            {
                this.norm1.y = 1f - this.norm1.y;
                this.norm2.y = 1f - this.norm2.y;
            }
            if (angle > 135f && angle < 180f)
            {
                this.norm1.x = 1f - this.norm1.x;
                this.norm2.x = 1f - this.norm2.x;
            }

            Vector2 end1 = min;
            end1.x += (max.x - min.x) * this.norm1.x;
            end1.y += (max.y - min.y) * this.norm1.y;
            end1.x *= go.transform.lossyScale.x;
            end1.y *= go.transform.lossyScale.y;

            Vector2 end2 = min;
            end2.x += (max.x - min.x) * this.norm2.x;
            end2.y += (max.y - min.y) * this.norm2.y;
            end2.x *= go.transform.lossyScale.x;
            end2.y *= go.transform.lossyScale.y;

            end1 = go.transform.position + (Vector3)end1;
            end2 = go.transform.position + (Vector3)end2;

            GameObject temp = new GameObject();
            temp.transform.position = end1;
            temp.transform.parent = g.transform;
            temp.name = "new" + angle;
        }
    }
}
