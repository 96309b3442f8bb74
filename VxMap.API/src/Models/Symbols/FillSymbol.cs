/*
 * Describes an area fill by pattern style and color, with a LineSymbol for the outline.
 */
namespace VxMap.API.Models.Symbols
{
	public class FillSymbol : Symbol
	{
		public FillSymbol(Styles style, Color color, LineSymbol outline)
		{
			Style = style;
			Color = color;
			Outline = outline;
		}

		public enum Styles
		{
			BackwardDiagonal,
			Cross,
			DiagonalCross,
			ForwardDiagonal,
			Horizontal,
			/// <summary>
			/// Null is a style value, not a null reference.
			/// </summary>
			Null,
			Solid,
			Vertical
		}

		public Styles Style { get; }
		public Color Color { get; }
		public LineSymbol Outline { get; }
	}
}
