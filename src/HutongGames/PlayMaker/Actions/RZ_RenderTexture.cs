/*
 * Takes a one-off snapshot of the target object and its descendants into a new RenderTexture and
 * shows it on a new quad placed under TexParent. OnEnter first grows the box b through
 * RecursiveGetBounds so it covers every Renderer in x and y. It then sizes an orthographic camera
 * and the texture from that box and renders once. Next it builds a quad mesh the size of the box,
 * textured with the result. Finally the camera is deactivated and parented under the main camera.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class RZ_RenderTexture : FsmStateAction {
            public FsmOwnerDefault gameObject;
            public FsmGameObject TexParent;
            public FsmMaterial mat;
            GameObject camGO;
            GameObject target;
            /// <summary>
            /// World-space box shared by OnEnter and GetBounds; only its x and y are widened, and
            /// its z stays at the target's position.
            /// </summary>
            Bounds b;

        /// <summary>
        /// Widens b to include this object's Renderer bounds in x and y: b spanning x 0..2 and a
        /// renderer spanning -1..1 leave b at -1..2. Objects without a Renderer add nothing.
        /// </summary>
        private void GetBounds(GameObject obj)
        {
            if (obj.GetComponent<Renderer>())
            {
                var boundsTemp = obj.GetComponent<Renderer>().bounds;
                if(b.max.x < boundsTemp.max.x)
                    b.SetMinMax(b.min, new Vector3(boundsTemp.max.x, b.max.y, b.max.z));
                if(b.min.x > boundsTemp.min.x)
                    b.SetMinMax(new Vector3(boundsTemp.min.x, b.min.y, b.min.z), b.max);
                if(b.max.y < boundsTemp.max.y)
                    b.SetMinMax(b.min, new Vector3(b.max.x, boundsTemp.max.y, b.max.z));
                if(b.min.y > boundsTemp.min.y)
                    b.SetMinMax(new Vector3(b.min.x, boundsTemp.min.y, b.min.z), b.max);
            }
        }

        private void RecursiveGetBounds(GameObject obj)
        {
            GetBounds(obj);
            for (int i = 0; i < obj.transform.childCount; i++)
                RecursiveGetBounds(obj.transform.GetChild(i).gameObject); 
        }

        public override void OnEnter()
        {
            target = Fsm.GetOwnerDefaultTarget(gameObject);

            //находим строки максимальных и минимальных х и у среди всех детей
            b = new Bounds();            
            // Starting as a zero-size box at the target's position keeps that point inside b even
            // when no renderer covers it.
            b.min = target.transform.position;
            b.max = target.transform.position;

            RecursiveGetBounds(target.transform.gameObject);
            
            camGO = new GameObject();
            camGO.name = "rendCamFor" + target.transform.name + Random.Range(-9000, 9000).ToString();
            camGO.AddComponent<Camera>();
            // The culling mask 1024 is 1 << 10, so only objects on layer 10 are rendered; the
            // camera's own layer is set to the same value.
            camGO.layer = 10;
            // The camera sits 500 units toward -z and looks along +z; with the near plane at 300,
            // it sees everything from 200 units in front of the box centre onward.
            camGO.transform.position = b.center + new Vector3(0, 0, -500.0f);
            float width = (b.max - b.min).x;
            float height = (b.max - b.min).y;
            
            Camera cam = camGO.GetComponent<Camera>();
            cam.orthographic = true;

            // Orthographic size is half the visible height, so a 4 by 2 box gives size 1 and
            // aspect 2 and is framed exactly; the box height must be non-zero.
            cam.orthographicSize = height / 2;
            cam.aspect = width / height;

            cam.backgroundColor = new Color(0f, 0f, 0f, 0f);
            cam.cullingMask = 1024; 
            cam.clearFlags = CameraClearFlags.SolidColor;

            cam.nearClipPlane = 300f;
            cam.farClipPlane = 100000f;

            // One pixel per world unit, truncated: a 120.7 by 80.2 box gives a 120 by 80 texture
            // with a 16-bit depth buffer.
            RenderTexture renderTex = new RenderTexture((int)width, (int)height, 16, RenderTextureFormat.ARGB32);
            renderTex.name = "NewRenTex" + target.transform.name + Random.Range(-9000, 9000).ToString(); 
            cam.targetTexture = renderTex;
            // Rendered once here; the camera is deactivated further down, so the texture keeps
            // this single frame.
            cam.Render();
            renderTex.Create();


            //создаем плоскость
            GameObject goPlane = new GameObject();
            goPlane.AddComponent<MeshFilter>();
            goPlane.AddComponent<MeshRenderer>();
            // Parenting to the target first puts the plane 50 units along the target's local -z.
            // Moving it under TexParent afterwards keeps that world position, because the parent
            // setter preserves world placement.
            goPlane.transform.parent = target.transform;
            goPlane.transform.localPosition = new Vector3(0, 0, -50f);
            goPlane.transform.parent = TexParent.Value.transform;
            goPlane.name = target.transform.name + "_REND";
            goPlane.SetActive(true);
            MeshRenderer mr = goPlane.GetComponent<MeshRenderer>();

            // A new Material is copied from mat, so assigning the texture leaves the shared
            // material untouched.
            mr.material = new Material(mat.Value);
            mr.material.mainTexture = renderTex;


            MeshFilter mf = goPlane.GetComponent<MeshFilter>();
            Mesh mesh = new Mesh();
            mesh.name = renderTex.name + "_Mesh";
            Vector3[] vertices;
            Vector2[] uv;
            Vector2 size = new Vector2(width, height);
            uv = new Vector2[4] {
                new Vector2(0, 0),
                new Vector2(0, 1),
                new Vector2(1, 1),
                new Vector2(1, 0)
            };
            // Corners of a width by height quad around the local origin, in the order bottom-left,
            // top-left, top-right, bottom-right, matching the uv order. Triangles 0,1,2 and 0,2,3
            // wind clockwise as seen from -z, the camera's side.
            vertices = new Vector3[4] {
                -size / 2.0f,
                new Vector2(-size.x / 2.0f, size.y / 2.0f),
                size / 2.0f,
                new Vector2(size.x / 2.0f, -size.y / 2.0f)
            };
            // Shifts the quad by the box centre's offset from the target, so with an unrotated,
            // unscaled target the quad lies over the rendered box.
            for (int i = 0; i < 4; i++)
                vertices[i] += b.center - target.transform.position;
            int[] triangles = new int[6] { 0, 1, 2, 0, 2, 3 };
            mesh.vertices = vertices;
            mesh.uv = uv;
            mesh.triangles = triangles;
            mf.mesh = mesh;
            // Deactivating stops the camera from rendering further frames; parenting keeps it in
            // the main camera's hierarchy.
            camGO.SetActive(false);

            camGO.transform.parent = Camera.main.transform;
            
            Finish();
        }
    }
}
