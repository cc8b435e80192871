using System;
using System.Collections.Generic;

namespace Beldero.Utils
{
	public static class CollectionsUtils
	{
		public static int IndexOfLocalMinimum<T>(IList<T> list, Func<T, float> value, int start) { return 0; }
	}
}
