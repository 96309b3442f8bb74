/*
 * Represents a latitude/longitude point whose equality compares both coordinates exactly.
 */
using System;

namespace VxMap.API.Models.Geometry
{
	[Serializable]
	public class MapPoint : Geometry
	{
		/// <summary>
		/// Latitude comes first, longitude second.
		/// </summary>
		public MapPoint(double latitude, double longitude)
		{
			Longitude = longitude;
			Latitude = latitude;
			GeometryType = GeometryType.Point;
		}

		public double Longitude { get; }
		public double Latitude { get; }

		public override bool Equals(Geometry other)
		{
			var otherPoint = other as MapPoint;
			if(otherPoint == null)
				return false;

			return Latitude == otherPoint.Latitude && Longitude == otherPoint.Longitude;
		}

		public override int GetHashCode()
		{
			// Product hash: (2, 3) and (3, 2) both hash 6's hash, which Equals still separates.
			return (Latitude * Longitude).GetHashCode();
		}
	}
}
