/*
 * Pairs a geometry with attribute values keyed by Field, and defines Field as a name, value type
 * and text length.
 */
using System.Collections.Generic;
using VxMap.API.Models.Geometry;
using VxMap.API.Util;

namespace VxMap.API.Models
{
	public sealed class Feature : MarshalByRefControlled
	{
		/// <summary>
		/// The dictionary is stored as given, so later edits by the caller show through Attributes.
		/// </summary>
		public Feature(Geometry.Geometry geometry, Dictionary<Field, object> attributes) : base()
		{
			Geometry = geometry;
			Attributes = attributes;
		}

		public Models.Geometry.Geometry Geometry { get; set; }
		public Dictionary<Field, object> Attributes { get; }
	}

	public enum FieldType
	{
		Int16,
		Int32,
		/// <summary>
		/// Explicit 4 leaves 2 and 3 unused, making Float64 5, Date 6 and Text 7.
		/// </summary>
		Float32 = 4,
		Float64,
		Date,
		Text
	}

	/// <summary>
	/// No Equals override, so Field keys compare by reference.
	/// </summary>
	public sealed class Field : MarshalByRefNoCleanup
	{
		/// <summary>
		/// Always a Text field; the other constructor leaves Length at 0.
		/// </summary>
		public Field(string name, int length) : this(name, FieldType.Text)
		{
			Length = length;
		}

		public Field(string name, FieldType type)
		{
			Name = name;
			Type = type;
		}

		public string Name { get; }
		public int Length { get; }
		public FieldType Type { get; }
	}
}
