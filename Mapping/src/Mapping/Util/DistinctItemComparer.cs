/*
 * Treats markers as equal when their id strings match, so duplicates by id collapse.
 */
using System.Collections.Generic;
using Mapping.Serenity;

namespace Mapping.Util
{
	internal class DistinctItemComparer : IEqualityComparer<MarkerAPI>
	{
		public bool Equals(MarkerAPI x, MarkerAPI y)
		{
			return x.id == y.id;
		}

		public int GetHashCode(MarkerAPI obj)
		{
			return obj.id.GetHashCode();
		}
	}
}
