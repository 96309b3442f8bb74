/*
 * Represents a polygon as a copied, ordered point list, equal to another only with the same points
 * in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VxMap.API.Models.Geometry
{
	[Serializable]
	public class Polygon : Geometry
	{
		public Polygon(IEnumerable<MapPoint> points)
		{
			// Copying keeps later changes to the caller's collection out of the polygon.
			Points = new List<MapPoint>(points);
			GeometryType = GeometryType.Polygon;
		}

		public IReadOnlyCollection<MapPoint> Points { get; }

		public override bool Equals(Geometry other)
		{
			var otherPolygon = other as Polygon;
			if(otherPolygon == null)
				return false;
			// Differing counts return early before SequenceEqual, which compares element by
			// element using MapPoint.Equals.
			if (otherPolygon.Points.Count != Points.Count)
				return false;
			return Points.SequenceEqual(otherPolygon.Points);
		}

		public override int GetHashCode()
		{
			// The sum ignores order, which stays consistent with Equals; the addition wraps
			// on overflow.
			return Points.Aggregate(0, (h, p) => unchecked(h + p.GetHashCode()));
		}
	}
}
