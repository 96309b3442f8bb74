/*
 * Base for image symbols, storing width, height and opacity as given, with no range checks.
 */
namespace VxMap.API.Models.Symbols
{
	public abstract class PictureSymbol : Symbol
	{
		public PictureSymbol(double width, double height, double opacity)
		{
			Width = width;
			Height = height;
			Opacity = opacity;
		}

		public double Width { get; }
		public double Height { get; }
		public double Opacity { get; }
	}
}
