/*
 * Picture symbol that refers to its image by URI rather than carrying bytes.
 */
using System;

namespace VxMap.API.Models.Symbols
{
	public class UriPictureSymbol : PictureSymbol
	{
		public UriPictureSymbol(Uri imagePath, double width, double height, double opacity) : base(width, height, opacity)
		{
			ImagePath = imagePath;
		}

		public Uri ImagePath { get; }
	}
}
