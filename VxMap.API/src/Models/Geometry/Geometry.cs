/*
 * Defines the serializable geometry base, whose object Equals forwards to each subclass's typed
 * Equals.
 */
using System;

namespace VxMap.API.Models.Geometry
{
	public enum GeometryType
	{
		/// <summary>
		/// Starting at 1 means default(GeometryType), 0, names no member.
		/// </summary>
		Point = 1,
		Envelope,
		Polyline,
		Polygon,
		Multipoint
	}

	[Serializable]
	public abstract class Geometry : IEquatable<Geometry>
	{
		public GeometryType GeometryType { get; protected internal set; }

		public override bool Equals(object obj)
		{
			return Equals(obj as Geometry);
		}

		public abstract bool Equals(Geometry other);
		public abstract override int GetHashCode();
	}
}
