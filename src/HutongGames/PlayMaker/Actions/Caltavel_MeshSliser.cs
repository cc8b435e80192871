/*
 * Cuts the owner object's mesh into fan-shaped pieces around a center point and turns each piece
 * into its own moving GameObject. Slice positions lie on the border of the unit square, encoded by
 * F as one number from 0 to 4 and decoded by P. ArrayCreator collects and sorts them, then OnEnter
 * makes one piece per neighbouring pair and passes it to Creator, which builds the mesh, the
 * collider and an outward RN_MoveToBySpeed move. Each piece gets a copy of a template FSM and,
 * unless OffSiluet is set, a silhouette object sharing its mesh.
 */
using HutongGames.PlayMaker;
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
	public class Caltavel_MeshSliser : FsmStateAction
	{
		public FsmInt completedVersion = 0; // Verification user entered points
		public FsmOwnerDefault fromGameObject; // Object that need to left off for mesh
		public FsmGameObject GOWithFSMTemplate; // GameObject with template FSM
		public FsmVector2[] points = new FsmVector2[3]; // User points, array have minimum 3, write em all if gameObject need circle
		public FsmVector2 center; // User Center point ( looking on Picca mesh, ignore front-back coloring )
		public FsmString NameStartForGO; // Start name for object. will be used: NameOfStart(1 or 2...5). One 
		public FsmString varName; // Name of FSM variable from FSM template that you use ( this variable must be GameObject Type )
		public FsmString siluetteShName; // Name of the shader used for the siluette

		public FsmFloat NewPosKoef; // sort of delta
		public FsmFloat NewPosKoefSiluet;
		public FsmFloat Speed; // movement speed
		public FsmBool OffSiluet; // enable\disabled siluette
		public FsmBool SetAlphaMapTexture; // settings for app
		public FsmBool ForPicca; // version for room scene
		public FsmTexture AlphaMap;

		// Next field's - using for self work
		float x, y;
		/// <summary>
		/// Working slice points on the unit-square border, sorted by F. ArrayCreator fills them and
		/// the loop in OnEnter reads them.
		/// </summary>
		Vector2[] Points;
		/// <summary>
		/// Corners of the owner mesh's local bounds; vert maps unit-square coordinates onto this
		/// rectangle.
		/// </summary>
		Vector2 min, max;
		Texture tex;
		Shader siluette;

		/// <summary>
		/// Copies of the Vector2 constants used by ArrayCreator's preset cases. Inside Creator, the
		/// parameter named one hides the field one.
		/// </summary>
		private Vector2 zero=Vector2.zero;
		private Vector2 up=Vector2.up;
		private Vector2 one=Vector2.one;
		private Vector2 right=Vector2.right;
		
		public override void OnEnter()
		{
			var go = Fsm.GetOwnerDefaultTarget (fromGameObject); // get pointed GO
			GameObject parent = new GameObject ();
			GameObject parentSil = new GameObject();
			parent.name = NameStartForGO.Value + "Parent";
			parentSil.name = NameStartForGO.Value + "Siluette_Parent";
			// Both holders sit at the owner's origin with unit scale, so pieces placed under them
			// line up with the original mesh.
			parent.transform.parent = go.transform;
			parentSil.transform.parent = go.transform;
			parent.transform.localPosition = Vector3.zero;
			parentSil.transform.localPosition = Vector3.zero;

			// With OffSiluet set, the silhouette holder is still created but disabled, and no
			// silhouette objects are made under it.
			if(OffSiluet.Value)parentSil.SetActive(false);

			parent.transform.localScale = Vector3.one;
			parentSil.transform.localScale = Vector3.one;
			// get filter, getting template, getting texture ( from needed scale )////////////////////////////////
			FsmTemplate fsmTemp = GOWithFSMTemplate.Value.GetComponent<PlayMakerFSM> ().FsmTemplate;
			MeshFilter filter = go.GetComponent<MeshFilter> ();

			tex = go.GetComponent<Renderer>().material.mainTexture;
			if(SetAlphaMapTexture.Value)siluette = Shader.Find ("Unlit/AlphaSelfIllumWithFade"); // Siluette Shader from this project
			else siluette = Shader.Find (siluetteShName.Value); // Siluette Shader from unity
			Bounds bounds = filter.mesh.bounds; // Bounds / Boundaries of object
			min = bounds.min;
			max = bounds.max;

			ArrayCreator ();

			// With n points the loop makes n pieces, the last one wrapping from Points[n-1] back
			// to Points[0].
			for (int i = 0; i < Points.Length; i++) 
			{
				// First part of the editor hierarchy //////////////////////////////////////////////////////////////
				GameObject newGO = new GameObject ();
				newGO.transform.parent = parent.transform;
				// sil stays null when OffSiluet is true, so each later dereference of it is
				// guarded by the same flag.
				GameObject sil = OffSiluet.Value ? null : new GameObject ();
				if(!OffSiluet.Value)
					sil.transform.parent = parentSil.transform;
				newGO.name = NameStartForGO.Value + (i + 1);
				// Pieces start one unit along Vector3.back from the owner, while silhouettes are
				// placed at the owner's position.
				newGO.transform.position = go.transform.position + Vector3.back;
				PlayMakerFSM playmaker = newGO.AddComponent<PlayMakerFSM> ();
				// The template FSM's GameObject variable named by varName is set to this piece's
				// silhouette.
				playmaker.SetFsmTemplate (fsmTemp);
				if(!OffSiluet.Value)
					playmaker.FsmVariables.GetFsmGameObject (varName.Value).Value = sil;
				
				if(!OffSiluet.Value)sil.name = NameStartForGO.Value + (i + 1) + "_siluette";
				if (!OffSiluet.Value)
					sil.transform.position = go.transform.position;

				newGO.AddComponent<MeshRenderer> ();
				if(!OffSiluet.Value) 
					sil.AddComponent<MeshRenderer> ();

				
				// Material for object and siluette //////////////////////////////////////////////////////////////////////////
				
				Material mat = new Material(Shader.Find ("BelderoUber/RGBA/TC/Blend: Alpha")); 
				mat.mainTexture = go.GetComponent<Renderer>().material.mainTexture; newGO.GetComponent<Renderer>().material = mat;
				if(SetAlphaMapTexture.Value)newGO.GetComponent<Renderer> ().material.SetTexture ("_AlphaMap", AlphaMap.Value);
				// In ForPicca mode no silhouette material is created here.
				if(!ForPicca.Value){
					Material silMat = new Material (siluette); 
					silMat.mainTexture = go.GetComponent<Renderer>().material.mainTexture; 
					if(!OffSiluet.Value)
						sil.GetComponent<Renderer>().material = silMat;
				}
				if(!OffSiluet.Value&&SetAlphaMapTexture.Value)
					sil.GetComponent<Renderer> ().material.SetTexture ("_AlphaMap", AlphaMap.Value);

				// The modulo closes the ring: with four points, piece 4 spans Points[3] to
				// Points[0].
				Creator (Points [i], Points [(i + 1) % Points.Length], center.Value, newGO, sil); 
			}
			go.GetComponent<Renderer> ().enabled = false;
			Finish ();

		}

		/// <summary>
		/// Takes Points from the inspector array when it has at least two entries, otherwise from a
		/// preset or a random layout chosen by completedVersion. It then orders them along the
		/// border by converting each to its F value, bubble-sorting, and converting back with P. A
		/// point off the border has F value 0 and comes back as the origin.
		/// </summary>
		public void ArrayCreator(){
			if (points.Length < 2) { // If user entered points == 2 or less, need to use independence arrangement /////////////
				int random = completedVersion.Value;
				// A completedVersion of zero picks a preset at random; integer Random.Range
				// excludes 5, giving 1 to 4.
				if(random == 0) random = UnityEngine.Random.Range (1, 5);

				// Values above 4 match no case, and negative values take the random branch below.
				if (random > 0) { // First sort( edges ) INFO: 1 = zero, 2 = up, etc
					switch (random) {
					case 1:
						{ 
							// Case 1 uses the four corners, with F values 0, 1, 2 and 3. Case 2
							// uses the edge midpoints, with F values 0.5, 1.5, 2.5 and 3.5. Cases
							// 3 and 4 use points at about 0.75 and 0.33 of each coordinate.
							Points = new Vector2[]{zero,up,one,right};
							break;
						}
					case 2:
						{
							Points = new Vector2[]
						{
							up / 2.0f, new Vector2 (0.5f, 1.0f),
							new Vector2 (1.0f, 0.5f), right / 2.0f
						};
							break;
						}
					case 3:
						{
							Points = new Vector2[]
						{
							up / 1.33f, new Vector2 (0.75f, 1.0f),
							new Vector2 (1.0f, 0.75f), right / 1.33f
						};break;
						}
					case 4:
						{
							Points = new Vector2[]
						{
							up / 3, new Vector2 (0.33f, 1.0f),
							new Vector2 (1.0f, 0.33f), right / 3.0f
						};break;
						}
					}
				}
				else{ // Second sort(some point )
					float along1 = 0f;
					float along2 = 0f;
					float along3 = 0f;
					// Starting at 5 forces at least one draw of the loop.
					float along4 = 5f;
					// Four cumulative steps of 0.65 to 1.2 each are redrawn until the last one
					// stays within the border length 4. For example, steps 0.7, 1.0, 0.9 and 1.1
					// give 0.7, 1.7, 2.6 and 3.7.
					while (along4 > 4f) {
						along1 = UnityEngine.Random.Range (0.65f, 1.2f);
						along2 = along1 + UnityEngine.Random.Range (0.65f, 1.2f);
						along3 = along2 + UnityEngine.Random.Range (0.65f, 1.2f);
						along4 = along3 + UnityEngine.Random.Range (0.65f, 1.2f);
					}
					Points = new Vector2[]{ P (along1), P (along2), P (along3), P (along4) };
				}
			} else { // If user enter else points
				Points=new Vector2[points.Length];
				for (int i = 0; i < points.Length; i++) {
					Points [i] = points [i].Value;
				}
			}
			float[] res=new float[Points.Length];
			for (int i = 0; i < res.Length; i++) { // edges entering (INFO: 1 = zero, 2 = up, etc
				res[i]=F(Points[i]);
			}
			// Bubble sort
			for (int i = 0; i < res.Length-1; i++) {
				for (int j = 0; j < (res.Length-1-i); j++) {
					if(res[j]>res[j+1]){
						float tmp = res[j];
						res[j]=res[j+1];
						res[j+1]=tmp;
					}
				}			
			}
			// For a point on the border P(F(p)) returns p, e.g. F(right) is 3 and P(3) is (1, 0).
			for (int i = 0; i < res.Length; i++) {
				Points[i]=P(res[i]);
			}
		}

		/// <summary>
		/// Maps a border point to its distance walked clockwise from the origin: up the left edge 0
		/// to 1, along the top 1 to 2, down the right edge 2 to 3, and back along the bottom 3 to
		/// 4. For example, (0.5, 1) gives 1.5.
		/// </summary>
		public float F(Vector2 point){
			if(point==Vector2.zero)return 0f;
			if(point==Vector2.one)return 2f;
			if(point==Vector2.up)return 1f;
			if(point==Vector2.right)return 3f;
			if(point.x==0)return point.y;
			if(point.x==1)return 3f-point.y;
			if(point.y==0)return 4f-point.x;
			if(point.y==1)return 1f+point.x;
			return 0f;
		}

		/// <summary>
		/// Inverse of F. It wraps f into 0 to 4 by whole turns, picks the edge from the integer
		/// part and returns the point on it, e.g. P(2.5) = (1, 0.5) and P(5) = (0, 1). Exactly 4
		/// stays 4 and returns the origin.
		/// </summary>
		public Vector2 P(float f){
			while(f>4f)f-=4f;while(f<0f)f+=4f;
			if(f<1f)
				return new Vector2(0f, f);
			if(f<2f)
				return new Vector2(f-1f, 1f);
			if(f<3f)
				return new Vector2(1f, 3f-f);
			return new Vector2(4f-f, 0);
		}

		/// <summary>
		/// Scales a unit-square point onto the mesh bounds in local XY with z 0, e.g. (0.5, 0.5) on
		/// bounds -1 to 1 gives (0, 0, 0).
		/// </summary>
		private Vector3 vert(Vector2 point){
			return new Vector3(min.x + (max - min).x * point.x, min.y + (max - min).y * point.y, 0);
		}

		/// <summary>
		/// Builds one fan from center to the border between one and two, adding the square corners
		/// that lie between them so the piece follows the outline. The uv array reuses the
		/// unit-square points, so the texture lines up with the original. It then recentres the
		/// vertices on a pivot (x, y), moves go by the same amount, and sets up the outward move,
		/// the mesh shared with sil and a 2D collider.
		/// </summary>
		public void Creator(Vector2 one, Vector2 two, Vector2 center, GameObject go, GameObject sil){
			Vector3[] vertices; Vector2[] uv; int[] tri;
			float one_gran = F(one);
			float two_gran = F(two);
			// diff counts the border edges crossed from one to two. Wrapping past the origin makes
			// it negative, so -3 means one edge, -2 two edges and -1 three edges; e.g. F 3.5 to
			// 0.5 gives 0 - 3 = -3.
			int diff = (int)two_gran - (int)one_gran;
			if(diff==0){
				uv=new Vector2[]{center, one,two};
				vertices=new Vector3[]{vert(center),vert(one),vert(two)};
				// In ForPicca mode the pivot is the centroid of center, one and two; in the
				// branches below, an x of about 0 makes the corners count too.
				if(ForPicca.Value){
					x=(vert(center).x+vert(one).x+vert(two).x)/3;
					y=(vert(center).y+vert(one).y+vert(two).y)/3;
				}
				// Triangles fan out from vertex 0, the center.
				tri=new int[]{0,1,2};
			}else if(diff==1 || diff==-3){
				// Adds the corner where two's edge begins, e.g. one at F 0.5 and two at F 1.5 add
				// P(1) = (0, 1).
				float pf=(int)(F(two));
				Vector2 third=P(pf);
				uv=new Vector2[]{center, one,third,two};
				vertices=new Vector3[]{vert(center),vert(one),vert(third),vert(two)};
				if(ForPicca.Value){
					x=(vert(center).x+vert(one).x+vert(two).x)/3;
					y=(vert(center).y+vert(one).y+vert(two).y)/3;
					if(Mathf.Approximately(x,0f)){
						x=(vert(center).x+vert(one).x+vert(two).x+vert(third).x)/4;
						y=(vert(center).y+vert(one).y+vert(two).y+vert(third).y)/4;
					}
				}
				tri=new int[]{0,1,2,0,2,3};
			}else if(diff==2 || diff==-2){
				// Adds the corner after one's edge and the corner starting two's edge, e.g. F 2.5
				// to 0.5 adds P(3) = (1, 0) and P(0) = (0, 0).
				float pf=(int)(F(one))+1f; 
				Vector2 third=P(pf);
				float pfp=(int)(F(two));
				Vector2 fourth=P(pfp);
				uv=new Vector2[]{center, one,third, fourth, two};
				vertices=new Vector3[]{vert(center),vert(one),vert(third), vert(fourth), vert(two)};
				if(ForPicca.Value){
					x=(vert(center).x+vert(one).x+vert(two).x)/3;
					y=(vert(center).y+vert(one).y+vert(two).y)/3;
					if(Mathf.Approximately(x,0f)){
						x=(vert(center).x+vert(one).x+vert(two).x+vert(third).x + vert(fourth).x)/5;
						y=(vert(center).y+vert(one).y+vert(two).y+vert(third).y + vert(fourth).y)/5;
					}
				}
				tri=new int[]{0,1,2,0,2,3,0, 3, 4};
			}else{
				// Adds three corners, covering diff 3 and -1, with P wrapping values past 4. For
				// example, F 2.5 to 1.5 adds P(3) = (1, 0), P(4) = origin and P(1) = (0, 1).
				float pf=(int)(F(one))+1; Vector2 third=P(pf);
				float pff=(int)(F(one))+2; Vector2 fourth=P(pff);
				float pfp=(int)(F(two)); Vector2 fifth=P(pfp);
				uv=new Vector2[]{center, one,third, fourth, fifth, two};
				vertices=new Vector3[]{vert(center),vert(one),vert(third), vert(fourth),vert(fifth), vert(two)};
				if(ForPicca.Value){
					x=(vert(center).x+vert(one).x+vert(two).x)/3;
					y=(vert(center).y+vert(one).y+vert(two).y)/3;
				}
				tri=new int[]{0,1,2,0,2,3,0,3,4,0,4,5};
			}

			float maxLeft = vertices[0].x, maxRight = vertices[0].x, maxUp = vertices[0].y, maxDown = vertices[0].y;

			for(int i = 0; i < vertices.Length; i++)
			{
				if(maxLeft > vertices[i].x) maxLeft = vertices[i].x;
				if(maxRight < vertices[i].x) maxRight = vertices[i].x;

				if(maxDown > vertices[i].y) maxDown = vertices[i].y;
				if(maxUp < vertices[i].y) maxUp = vertices[i].y;
			}

			// Outside ForPicca mode the pivot is the bounding-box center of the piece.
			if(!ForPicca.Value)
			{
				x = (maxRight + maxLeft) / 2.0f;
				y = (maxUp + maxDown) / 2.0f;
			}
				

			// The pivot becomes the local origin, and go is moved by the same offset below, so the
			// piece stays where it was drawn.
			for(int i = 0; i < vertices.Length; i++)
				vertices [i] = vertices [i] - new Vector3 (x, y, 0);

			// The outward offset is the chord midpoint relative to the square center, times
			// NewPosKoef; e.g. one (0, 0) and two (0, 1) give (-0.5, 0).
			Vector2 pos = new Vector2 ((one.x + two.x) / 2 - 0.5f, (one.y + two.y) / 2 - 0.5f);
			pos *= NewPosKoef.Value;
			go.transform.position += new Vector3 (x, y, 0);
			go.AddComponent<RN_MoveToBySpeed> ();
			go.GetComponent<RN_MoveToBySpeed> ().destinationPosition = 
				new Vector3 (x + pos.x, y + pos.y, 0);
			// When the offset has no x part, the destination becomes the pivot pushed 10 percent
			// further from the origin instead.
			if(Mathf.Approximately(pos.x, 0.0f)){
				go.GetComponent<RN_MoveToBySpeed> ().destinationPosition = new Vector3 (x*1.1f, y*1.1f, 0);
			}


			go.GetComponent<RN_MoveToBySpeed> ().speed = Speed.Value;
			if(!OffSiluet.Value)
				sil.transform.position += new Vector3 (x*(NewPosKoefSiluet.Value+0.1f), y*(NewPosKoefSiluet.Value+0.1f), 0);

			Mesh mesh = new Mesh ();
			// The mesh name is the last character of the piece name, e.g. "Piece3" gives "3".
			mesh.name = "" + go.name [go.name.Length - 1];
			mesh.vertices = vertices;
			mesh.uv=uv;
			mesh.triangles=tri;
			
			// The piece and its silhouette share one Mesh instance.
			MeshFilter filter=go.AddComponent<MeshFilter> ();
			MeshFilter silFilter = new MeshFilter();
			if(!OffSiluet.Value)
				silFilter=sil.AddComponent<MeshFilter> ();
			
			filter.mesh = mesh;
			if(!OffSiluet.Value)
				silFilter.mesh=mesh;
			
			// The collider outline uses the recentred vertices in fan order, dropping z.
			PolygonCollider2D coll = go.AddComponent<PolygonCollider2D>();
			Vector2[] ver = new Vector2[vertices.Length];
			for(int i = 0; i < ver.Length; i++)
				ver[i] = vertices[i];
			coll.points = ver;
		}
	}
}
