/*
 * Picks the normal or hover image for a button-like element. values[0] gives the image name
 * prefix, values[1] and values[2] the mouse and keyboard hover flags, and values[3] the element
 * the helper resolves images against.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Components.Buttons;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	internal class NameToImageSourceConverter : IMultiValueConverter
	{
		#region Functions

		public object Convert( object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				var prefixName = values[0]?.ToString() ?? string.Empty;
				if (!prefixName.HasValue()) return null;

				var isMouseOver = System.Convert.ToBoolean(values[1]);
				var isKeyHover = System.Convert.ToBoolean(values[2]);
				var isHover = false;
				// Hover holds only when exactly one flag is set, so both true shows the normal
				// image.
				if (isMouseOver != isKeyHover)
					isHover = true;


				var prefix = new ImageNamePrefixHelper(values[3] as FrameworkElement, prefixName, false);
				prefix.GetImages();
				if (!isHover) 			
					return prefix.NormalImage;
				
				return prefix.HoverImage;
			}
			catch
			{
				// Any failure yields no image.
				return null;
			}
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion Functions		
	}
}
