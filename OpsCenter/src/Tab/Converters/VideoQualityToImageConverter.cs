/*
 * Maps a VideoQuality to a tab indicator image. The six images are loaded from application
 * resources once for the type, and any value without a case gives no image.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Dranetia.Phoenix.DataTypes.Video;

namespace Dranetia.Phoenix.UI.Tab.Converters
{
	public class VideoQualityToImageConverter : IValueConverter	{
		/// <summary>
		/// The as cast gives null when the key is missing or the resource is not a DrawingImage,
		/// and Convert then returns that null.
		/// </summary>
		private static DrawingImage NoVideoIcon { get; } =
			Application.Current.Resources["NoVideo14x14TabIndicator"] as DrawingImage;

		private static DrawingImage JpegThumbnailIcon { get; } =
			Application.Current.Resources["JpegThumbnail14x14TabIndicator"] as DrawingImage;

		private static DrawingImage JpegStreamingIcon { get; } =
			Application.Current.Resources["JpegStreaming14x14TabIndicator"] as DrawingImage;

		private static DrawingImage SifStreamIcon { get; } =
			Application.Current.Resources["ViewCif14x14Mode3AImage"] as DrawingImage;

		private static DrawingImage D1StreamIcon { get; } =
			Application.Current.Resources["ViewD114x14Mode3AImage"] as DrawingImage;

		private static DrawingImage SecondaryStreamIcon { get; } =
			Application.Current.Resources["SecondaryStream14x14B3TabIndicator"] as DrawingImage;

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Unboxing a null value throws, so the binding must always supply a VideoQuality.
			switch ((VideoQuality) value)
			{
				case VideoQuality.SecondaryStream:
					return SecondaryStreamIcon;
				case VideoQuality.D1Stream:
					return D1StreamIcon;
				case VideoQuality.SIFStream:
					return SifStreamIcon;
				case VideoQuality.JpegStreaming:
					return JpegStreamingIcon;
				case VideoQuality.JpegThumbnail:
					return JpegThumbnailIcon;
				case VideoQuality.NoVideo:
					return NoVideoIcon;
				// Unlisted qualities return null, which clears the indicator.
				default:
					break;
			}
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
