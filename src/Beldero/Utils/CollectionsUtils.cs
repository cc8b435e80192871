using System;
using System.Collections.Generic;

namespace Beldero.Utils
{
	public static class CollectionsUtils
	{
		/// <summary>
		/// Walks from start (clamped into the list) towards smaller values while a neighbour is strictly smaller and
		/// returns where it stops; -1 for an empty list.
		/// </summary>
		public static int IndexOfLocalMinimum<T>(IList<T> list, Func<T, float> value, int start)
		{
			int count = list.Count;
			if (count == 0)
			{
				return -1;
			}
			int i = Math.Min(Math.Max(start, 0), count - 1);
			float v = value(list[i]);
			int dir = 0;
			if (i > 0 && value(list[i - 1]) < v)
			{
				dir = -1;
			}
			else if (i < count - 1 && value(list[i + 1]) < v)
			{
				dir = 1;
			}
			while (dir != 0 && i + dir >= 0 && i + dir < count)
			{
				float next = value(list[i + dir]);
				if (next >= v)
				{
					break;
				}
				i += dir;
				v = next;
			}
			return i;
		}
	}
}
