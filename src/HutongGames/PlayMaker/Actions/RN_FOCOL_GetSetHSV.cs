#region Usings

using System;
using System.Linq;

using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

#endregion

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory ("FF2_Velverel")]
		
		public class RN_FOCOL_GetSetHSV : FsmStateAction
    {
		public FsmGameObject from;
		public FsmGameObject to;

		
		public RN_FOCOL_GetSetHSV() {}

		public override void OnEnter()
		{
			// Only the hue (_H) is copied. Other material properties on the target stay as they
			// were.
			to.Value.GetComponent<MeshRenderer>().material.SetFloat ("_H",from.Value.GetComponent<MeshRenderer>().material.GetFloat ("_H")) ;
			to.Value.GetComponent<MeshRenderer> ().material.SetOverrideTag ("color",from.Value.GetComponent <MeshRenderer> ().material.GetFloat ("_H").ToString (System.Globalization.CultureInfo.InvariantCulture));
			// This compares the exact invariant string form of the hue, so only these six values
			// retag the object. Any other hue keeps the current tag.
			switch(to.Value.GetComponent<MeshRenderer> ().material.GetTag ("color",false)){
			case "0":
				to.Value.tag = "YEL";
				break;
			case "0.2":
				to.Value.tag = "GRE";
				break;
			case "0.5":
				to.Value.tag = "BLU";
				break;
			case "0.65":
				to.Value.tag = "VIO";
				break;
			case "0.85":
				to.Value.tag = "RED";
				break;
			case "0.95":
				to.Value.tag = "ORA";
				break;
			default:
				break;
			}
			Finish ();
		}
			
			
		}

  }
