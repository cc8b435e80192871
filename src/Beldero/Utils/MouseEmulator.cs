using UnityEngine;

namespace Beldero.Utils
{
	public class MouseEmulator : MonoBehaviourSingleton<MouseEmulator>
	{
		public Vector3 GetPos() { return Vector3.zero; }
		public bool GetButtonDown(int button) { return false; }
		public bool GetButtonUp(int button) { return false; }
	}
}
