/*
 * Adds a component, named by a type string, to the target object and can store it, set a property
 * through FsmProperty, and destroy it when the state exits. The type name is resolved as given
 * first, then with the UnityEngine and HutongGames.PlayMaker namespace prefixes.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("FF2_Garrovex")]
	public class RZ_AddComponent : FsmStateAction {
		[RequiredField]
		[Tooltip("The GameObject to add the Component to.")]
		public FsmOwnerDefault gameObject;

		[RequiredField]
		[UIHint(UIHint.ScriptComponent)]
		[Tooltip("The type of Component to add to the Game Object.")]
		[Title("Component Type")]
		public FsmString component;

		[UIHint(UIHint.Variable)]
		[ObjectType(typeof(Component))]
		[Tooltip("Store the component in an Object variable. E.g., to use with Set Property.")]
		public FsmObject storeComponent;

		[Tooltip("Remove the Component when this State is exited.")]
		public FsmBool removeOnExit;

		public FsmProperty property = new FsmProperty {
			setProperty = true
		};

		private Component addedComponent;

		public override void Reset() {
			gameObject = null;
			component = null;
			storeComponent = null;
			property = new FsmProperty {
				setProperty = true
			};
		}

		public override void OnEnter() {
			DoAddComponent();
			// The property is set only after the component is added, so it can target that new
			// component.
			if (!property.TargetObject.IsNone && property.TargetObject != null) {
				property.SetValue();
			}
			Finish();
		}

		/// <summary>
		/// Destroys only the component added on the most recent entry.
		/// </summary>
		public override void OnExit() {
			if (removeOnExit.Value && addedComponent != null) {
				UnityEngine.Object.Destroy(addedComponent);
			}
		}

		private void DoAddComponent() {
			GameObject gameObject = base.Fsm.GetOwnerDefaultTarget(this.gameObject);
			// Cleared first, so a failed add leaves nothing for OnExit to destroy.
			addedComponent = null;
			if (gameObject != null) {
				if (!component.IsNone && component != null) {
					addedComponent = gameObject.AddComponent(GetType(component.Value));
					if (!storeComponent.IsNone && storeComponent != null) {
						storeComponent.Value = addedComponent;
					}
				}
				// Logged when the target exists but no component was added, such as when the
				// component field is none.
				if (addedComponent == null) {
					LogError("Can't add component: " + component.Value);
				}
			}
		}

		/// <summary>
		/// Tries the name as written, then with each prefix: for example, "Rigidbody" resolves as
		/// "UnityEngine.Rigidbody" if no bare type has that name. Returns null if all three fail.
		/// </summary>
		private static Type GetType(string name) {
			Type globalType = ReflectionUtils.GetGlobalType(name);
			if (globalType != null) {
				return globalType;
			}
			globalType = ReflectionUtils.GetGlobalType("UnityEngine." + name);
			if (globalType != null) {
				return globalType;
			}
			globalType = ReflectionUtils.GetGlobalType("HutongGames.PlayMaker." + name);
			return globalType;
		}
	}
}
