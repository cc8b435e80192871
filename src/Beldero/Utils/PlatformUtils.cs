using UnityEngine;

namespace Beldero.Utils
{
	public static class PlatformUtils
	{
		/// <summary>Screen pixels in one centimetre, from the screen's dots per inch.</summary>
		public static float PixelsPerCm { get { return Screen.dpi / 2.54f; } }
	}
}
