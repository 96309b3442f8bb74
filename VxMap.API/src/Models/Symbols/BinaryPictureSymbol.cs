/*
 * Picture symbol carrying image bytes, given directly or produced from a System.Drawing Image.
 */
using System.Drawing;

namespace VxMap.API.Models.Symbols
{
	public class BinaryPictureSymbol : PictureSymbol
	{
		public BinaryPictureSymbol(byte[] image, double width, double height, double opacity) : base(width, height, opacity)
		{
			Image = image;
		}

		public BinaryPictureSymbol(Image image, double width, double height, double opacity) :
			this(ConvertToBits(image), width, height, opacity)
		{

		}

		/// <summary>
		/// ImageConverter encodes the Image into the byte array that the Image property then holds.
		/// </summary>
		private static byte[] ConvertToBits(Image image)
		{
			var converter = new ImageConverter();
			return (byte[]) converter.ConvertTo(image, typeof (byte[]));
		}

		public byte[] Image { get; }
	}
}
