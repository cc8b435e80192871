using UnityEngine;

namespace Beldero.Utils
{
	/// <summary>The pointer for game code: its world position under the main camera and the state of its buttons.</summary>
	public class MouseEmulator : MonoBehaviourSingleton<MouseEmulator>
	{
		/// <summary>The pointer's screen position taken into the world through the main camera.</summary>
		public Vector3 GetPos() { return Camera.main.ScreenToWorldPoint(Input.mousePosition); }

		/// <summary>Whether the button is held down (every frame while it is).</summary>
		public bool GetButtonDown(int button) { return Input.GetMouseButton(button); }

		/// <summary>Whether the button was let go this frame.</summary>
		public bool GetButtonUp(int button) { return Input.GetMouseButtonUp(button); }
	}
}
