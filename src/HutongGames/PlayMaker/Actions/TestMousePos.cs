/*
 * Keeps a point off the GUSAK sphere collider's circle: a mouse position within the collider's
 * radius of its world-space centre is pushed out to the edge in the same direction. Any other
 * position is passed through, with z fixed at 50.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Extras")]
	[Tooltip("Get mouse pos")]
	public class TestMousePos : FsmStateAction
	{

		public FsmOwnerDefault gameObject;
		public FsmFloat ContX;
		public FsmFloat MouseX;
		public FsmFloat MouseY;
		public FsmVector3 ResPos;
		


		float gusakRad;
		Vector3 center;
				
		public override void OnEnter()
		{
			center=GameObject.Find("GUSAK").transform.TransformPoint(GameObject.Find("GUSAK").GetComponent<SphereCollider>().center);
            gusakRad = GameObject.Find("GUSAK").GetComponent<SphereCollider>().radius;
			
		}
		public override void OnUpdate()
		{
			Vector3 mousePos=new Vector3(MouseX.Value,MouseY.Value,50);
			Vector2 toCenter=new Vector2(-mousePos.x+center.x,-mousePos.y+center.y);

			// koef is at least 1 only when the mouse is within gusakRad of the centre. For
			// example, with radius 2 and the mouse 1 unit right of the centre, koef is 2 and the
			// result is 2 units to the right.
			float koef=gusakRad/toCenter.magnitude;
			if (koef>=1)
				ResPos.Value=new Vector3(-toCenter.x*koef+center.x,-toCenter.y*koef+center.y,50);
			else 
				ResPos.Value=new Vector3(MouseX.Value,MouseY.Value,50);


		}	
		
	}
}
