using UnityEngine;

namespace Beldero.Utils
{
	public static class ObjectUtils
	{
		/// <summary>Whether the component is enabled (behaviours, renderers, colliders), and with checkActive also its object active in the hierarchy.</summary>
		public static bool IsComponentEnabled(Component component, bool checkActive)
		{
			if (component == null || (checkActive && !component.gameObject.activeInHierarchy))
			{
				return false;
			}
			Behaviour behaviour = component as Behaviour;
			if (behaviour != null)
			{
				return behaviour.enabled;
			}
			Renderer renderer = component as Renderer;
			if (renderer != null)
			{
				return renderer.enabled;
			}
			Collider collider = component as Collider;
			if (collider != null)
			{
				return collider.enabled;
			}
			return true;
		}
	}
}
