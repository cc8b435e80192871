/*
 * Instantiates newObjectCount copies of an object, then optionally names, parents, positions and
 * tags each copy, and stores a reference. It can also unload unused assets, and it finishes unless
 * DontUseFinish is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory(ActionCategory.GameObject)]
	[Tooltip("Creates a Game Object, usually from a Prefab.")]
	public class RZ_CreateObject : FsmStateAction {
		[RequiredField]
		[Tooltip("GameObject to create. Usually a Prefab.")]
		public FsmGameObject gameObject;

		[UIHint(UIHint.Tag)]
		public FsmString tag;

		[Tooltip("Position. If a Spawn Point is defined, this is used as a local offset from the Spawn Point position.")]
		public FsmVector3 position;

		[Tooltip("Rotation. NOTE: Overrides the rotation of the Spawn Point.")]
		public FsmVector3 rotation;

		[UIHint(UIHint.Variable)]
		[Tooltip("Optionally store the created object.")]
		public FsmGameObject storeObject;

		[Tooltip("Optionally parent object for the created object.")]
		public FsmOwnerDefault parentObject;

		[Tooltip("Set the local position to 0,0,0 after parenting.")]
		public FsmBool resetLocalPosition;

		[Tooltip("Set the local position to 0,0,0 after parenting.")]
		public FsmBool resetLocalRotation;

		[Tooltip("Optionally new game object get name of source game object.")]
		public FsmBool getSourceObjectName;

		public FsmBool LocalPosition;

		public FsmBool getSourceObjectRotation;

		public FsmBool useUnloadAssets;

		public FsmInt newObjectCount;

		/// <summary>
		/// When true the action stays active after OnEnter instead of finishing.
		/// </summary>
		public bool DontUseFinish;

		public override void Reset() {
			gameObject = null;
			position = new FsmVector3 { UseVariable = true };
			rotation = new FsmVector3 { UseVariable = true };
			storeObject = null;
			getSourceObjectName = false;
			// A count of zero or less creates nothing.
			newObjectCount = 1;
		}

		public override void OnEnter() {
			GameObject source = gameObject.Value;
			if (source != null) {
				// The source's own world position and rotation are used unless position or
				// rotation is set.
				Vector3 spawnPosition = source.transform.position;
				Vector3 eulerAngles = source.transform.eulerAngles;
				if (position != null && !position.IsNone) {
					spawnPosition = position.Value;
				}
				if (rotation != null && !rotation.IsNone) {
					eulerAngles = rotation.Value;
				}
				for (int i = 0; i < newObjectCount.Value; i++) {
					// getSourceObjectRotation takes priority over the rotation field.
					GameObject copy = UnityEngine.Object.Instantiate(source, spawnPosition, Quaternion.Euler(getSourceObjectRotation.Value ? source.transform.eulerAngles : eulerAngles));
					if (getSourceObjectName.Value) {
						copy.name = source.name;
					}
					if (parentObject != null && !parentObject.GameObject.IsNone) {
						// Setting parent keeps the copy's world position, so the local position
						// adjustments below are measured against this parent.
						copy.transform.parent = base.Fsm.GetOwnerDefaultTarget(parentObject).transform;
					}
					// With several copies, this ends up holding the last one.
					storeObject.Value = copy;
					// Runs after parenting, so position is read as an offset from the parent.
					// resetLocalPosition below overrides it.
					if (LocalPosition.Value) {
						copy.transform.localPosition = position.Value;
					}
					if (resetLocalPosition.Value) {
						copy.transform.localPosition = Vector3.zero;
					}
					if (resetLocalRotation.Value) {
						copy.transform.localEulerAngles = Vector3.zero;
					}
					if (!tag.IsNone && !string.IsNullOrEmpty(tag.Value)) {
						copy.tag = tag.Value;
					} else {
						copy.tag = source.tag;
					}
				}
			}
			// Runs even when no source was given.
			if (useUnloadAssets.Value) {
				Resources.UnloadUnusedAssets();
			}
			if (!DontUseFinish) {
				Finish();
			}
		}
	}
}
