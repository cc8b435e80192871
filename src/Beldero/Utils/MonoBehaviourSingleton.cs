using UnityEngine;

namespace Beldero.Utils
{
	public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviourSingleton<T>
	{
		public static T Instance
		{
			get { return null; }
		}
	}
}
