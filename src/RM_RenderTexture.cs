/*
 * Renders this object's area once into a new render texture and shows it on a quad built on
 * goWithTex. Start sizes an orthographic camera to this object's MeshRenderer bounds, renders one
 * frame, then moves goWithTex under TexParent and gives it a matching mesh with that texture. On
 * the first Update the camera is disabled and parented to the main camera, and this component
 * removes itself.
 */
using UnityEngine;

public class RM_RenderTexture : MonoBehaviour {

    public GameObject TexParent;
    public GameObject goWithTex;
    private RenderTexture rt;
    private Camera rendCam;
    private GameObject rendCamObject;
    private Bounds b;

    /// <summary>
    /// Widens b in x and y to enclose obj's renderer bounds; z is left unchanged.
    /// </summary>
    void GetBounds(GameObject obj)
    {
        if (obj.GetComponent<Renderer>())
       {
            Bounds tmpBound = obj.GetComponent<Renderer>().bounds;
            if (b.max.x < tmpBound.max.x)
            {                
                b.SetMinMax(b.min, new Vector3(tmpBound.max.x, b.max.y, b.max.z));
            }
            if (b.min.x > tmpBound.min.x)
            {
                b.SetMinMax(new Vector3(tmpBound.min.x, b.min.y, b.min.z), b.max);
            }
            if (b.max.y < tmpBound.max.y)
            {
                b.SetMinMax(b.min, new Vector3(b.max.x, tmpBound.max.y, b.max.z));
            }
            if (b.min.y > tmpBound.min.y)
            {
                b.SetMinMax(new Vector3(b.min.x, tmpBound.min.y, b.min.z), b.max);
            }
       }
       
    }
    void RecursiveGetBounds(GameObject obj)
    {
        GetBounds(obj);   
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            RecursiveGetBounds(obj.transform.GetChild(i).gameObject);
        }
    }
    void Start ()
    {
        b = transform.GetComponent<MeshRenderer>().bounds;
        rendCamObject = new GameObject();
        rendCamObject.name = "rendCamFor" + transform.name + Random.Range(-9000, 9000).ToString();
        rendCamObject.AddComponent<Camera>();
        rendCamObject.layer = 10;
        rendCamObject.transform.position = b.center + new Vector3(0, 0, -1000);
        float tmpWidth = (b.max - b.min).x;
        float tmpHeight = (b.max - b.min).y;
        Camera tmpCam = rendCamObject.GetComponent<Camera>();
        tmpCam.orthographic = true;
        // Orthographic size is half the visible height and aspect sets the width, so the view
        // matches the bounds. For example, bounds 200 by 100 units give size 50 and aspect 2.
        tmpCam.orthographicSize = tmpHeight/2;
        tmpCam.aspect = tmpWidth/tmpHeight;
        tmpCam.backgroundColor = new Color(0, 0, 0, 0);
        // 1024 is bit 10, the layer given to the camera object, so only objects on layer 10 are
        // drawn.
        tmpCam.cullingMask = 1024;
        tmpCam.clearFlags = CameraClearFlags.Depth;
        tmpCam.nearClipPlane = 300;
        tmpCam.farClipPlane = 100000;

        // One texture pixel per world unit, truncated: bounds 200.7 units wide give a texture 200
        // pixels wide.
        RenderTexture myRenderTexture = new RenderTexture((int)tmpWidth, (int)tmpHeight, 16, RenderTextureFormat.ARGB32);
        myRenderTexture.name = "NewRenTex" + transform.name + Random.Range(-9000, 9000).ToString();
        tmpCam.targetTexture = myRenderTexture;

        tmpCam.Render();
        myRenderTexture.Create();
        Texture tmpTex = myRenderTexture;

        // Parenting to this object first places goWithTex 50 units in front of it; reparenting to
        // TexParent keeps that world position.
        goWithTex.transform.parent = transform;
        goWithTex.transform.localPosition = new Vector3(0, 0, -50);
        goWithTex.transform.parent = TexParent.transform;
        goWithTex.name = transform.parent.name + "_PICCA";
        goWithTex.SetActive(true);

        MeshRenderer tmpRen = goWithTex.GetComponent<MeshRenderer>();
        tmpRen.material.mainTexture = tmpTex;
        MeshFilter meshFilter = goWithTex.GetComponent<MeshFilter>();
        Mesh myMesh;
        myMesh = new Mesh();
        myMesh.name = tmpTex.name + "_Mesh";
        Vector3[] vertices;
        Vector2[] uv;
        Vector2 size_of_mesh = new Vector2(tmpWidth, tmpHeight);

        uv = new Vector2[]
        {
            new Vector2(0,0),
            new Vector2(0,1),
            new Vector2(1,1),
            new Vector2(1,0)
        };

        vertices = new Vector3[]
        {
            -size_of_mesh/2,
            new Vector2(-size_of_mesh.x/2, size_of_mesh.y/2),
            size_of_mesh/2,
            new Vector2(size_of_mesh.x/2, -size_of_mesh.y/2)
        };

        // The quad is built around goWithTex's origin, then shifted by the bounds centre's offset
        // from this object, so it lines up with the rendered area.
        for (int i = 0; i < 4;i++)
        {
            vertices[i] += (b.center - transform.position);
        }

        int[] triangleIndices =
        {
            0, 1, 2, 0, 2, 3
        };

        myMesh.vertices = vertices;
        myMesh.uv = uv;
        myMesh.triangles = triangleIndices;
        meshFilter.mesh = myMesh;
    }

    // Update is called once per frame
    void Update ()
    {
        // Runs once: after the single render in Start, the camera is switched off and kept under
        // the main camera, and the component destroys itself.
        rendCamObject.SetActive(false);
        rendCamObject.transform.parent = Camera.main.transform;
        Destroy(this.GetComponent<RM_RenderTexture>());
    }
}
