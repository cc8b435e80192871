namespace Beldero.Utils
{
	public static class PlatformUtils
	{
		public static float PixelsPerCm { get { return 0f; } }
	}
}
