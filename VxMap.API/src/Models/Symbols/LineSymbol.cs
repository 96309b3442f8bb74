/*
 * Describes a line by dash style, color and width; Styles has a Null member, distinct from a null
 * reference.
 */
namespace VxMap.API.Models.Symbols
{
	public class LineSymbol : Symbol
	{
		public LineSymbol(Styles style, Color color, double width)
		{
			Style = style;
			Color = color;
			Width = width;
		}

		public enum Styles
		{
			Dash,
			DashDot,
			DashDotDot,
			Dot,
			Null,
			Solid,
		}
		public Styles Style { get; }
		public Color Color { get; }
		public double Width { get;  }
	}
}
