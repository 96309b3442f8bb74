/*
 * Describes a point marker by shape, color and size; LayerMetadata defaults to a black circle of
 * size 10.
 */
namespace VxMap.API.Models.Symbols
{
	public class MarkerSymbol : Symbol
	{
		public MarkerSymbol(Styles style, Color color, double size)
		{
			Style = style;
			Color = color;
			Size = size;
		}

		public enum Styles
		{
			Circle,
			Cross,
			Diamond,
			Square,
			Triangle,
			X
		}
		public Styles Style { get; }
		public Color Color { get; }
		public double Size { get;  }
	}
}
