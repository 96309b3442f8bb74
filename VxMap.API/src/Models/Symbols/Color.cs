/*
 * Immutable RGBA color with byte channels and five fully opaque presets.
 */
using System;

namespace VxMap.API.Models.Symbols
{
	[Serializable]
	public class Color
	{
		public Color(byte r, byte g, byte b, byte a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		public byte R { get; }
		public byte G { get; }
		public byte B { get; }
		public byte A { get; }

		/// <summary>
		/// Each preset is one shared instance. Color does not override Equals, so two colors built
		/// separately with equal channels are unequal.
		/// </summary>
		public static Color Black { get; } = new Color(0, 0, 0, 255);
		public static Color White { get; } = new Color(255, 255, 255, 255);
		public static Color Red { get; } = new Color(255, 0, 0, 255);
		public static Color Blue { get; } = new Color(0, 0, 255, 255);
		public static Color Green { get; } = new Color(0, 255, 0, 255);
	}
}
