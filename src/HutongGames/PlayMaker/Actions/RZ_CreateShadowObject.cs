/*
 * Destroys listed children of the target, then turns each object that has a MeshRenderer into a
 * silhouette. It does this by swapping in a new material tinted with color that keeps the main
 * texture, and a separate alpha texture when present, and by renaming the object "SHADOW".
 * Recursion covers descendants, and everyFrame repeats the swap.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("FF2_Garrovex")]
	public class RZ_CreateShadowObject : FsmStateAction {
		public FsmOwnerDefault obj;

		public FsmColor color;

		[UIHint(UIHint.Variable)]
		public FsmArray namesForDestroy;

		public FsmBool isRecursive = true;

		public FsmBool everyFrame = false;

		private Transform tr;

		public override void OnEnter() {
			tr = base.Fsm.GetOwnerDefaultTarget(obj).transform;
			// Each entry is turned into a string and used as a child name for FindChild.
			for (int i = 0; i < namesForDestroy.Length; i++) {
				UnityEngine.Object.Destroy(tr.gameObject.FindChild(namesForDestroy.Get(i).ToString()));
			}
			if (isRecursive.Value) {
				RecursiveCreateShadowObject(tr);
			} else {
				CreateShadowObject(tr);
			}
			if (!everyFrame.Value) {
				Finish();
			}
		}

		public override void OnUpdate() {
			if (isRecursive.Value) {
				RecursiveCreateShadowObject(tr);
			} else {
				CreateShadowObject(tr);
			}
		}

		/// <summary>
		/// Every call builds a fresh material from whatever material is current and destroys the
		/// old one, so repeated calls replace the previous shadow material.
		/// </summary>
		private void CreateShadowObject(Transform trans) {
			MeshRenderer meshRenderer = trans.GetComponent<MeshRenderer>();
			if (meshRenderer != null) {
				trans.name = "SHADOW";
				Material sourceMaterial = meshRenderer.material;
				Material shadowMaterial;
				// Materials with a separate alpha texture get the shader variant that reads it.
				if (sourceMaterial.HasProperty("_MainTex_Alpha")) {
					shadowMaterial = new Material(Shader.Find("BelderoUber/RGB+A/TC/Color: Silhouette Alpha"));
					shadowMaterial.SetTexture("_MainTex_Alpha", sourceMaterial.GetTexture("_MainTex_Alpha"));
				} else {
					shadowMaterial = new Material(Shader.Find("BelderoUber/RGBA/TC/Color: Silhouette Alpha"));
				}
				// Random.Range with ints excludes the upper bound, so the inner call gives
				// -50..377 and the ID falls between 0 and 33143.
				shadowMaterial.name = $"{trans.name}_ID{UnityEngine.Random.Range(0, 32767 + UnityEngine.Random.Range(-50, 378))}_mat";
				shadowMaterial.color = color.Value;
				shadowMaterial.mainTexture = sourceMaterial.mainTexture;
				meshRenderer.material = shadowMaterial;
				UnityEngine.Object.Destroy(sourceMaterial);
			}
		}

		private void RecursiveCreateShadowObject(Transform trans) {
			CreateShadowObject(trans);
			// Each child is processed directly and again as the root of its recursive call, so its
			// material is swapped twice per pass.
			for (int i = 0; i < trans.childCount; i++) {
				CreateShadowObject(trans.GetChild(i));
				RecursiveCreateShadowObject(trans.GetChild(i));
			}
		}
	}
}
