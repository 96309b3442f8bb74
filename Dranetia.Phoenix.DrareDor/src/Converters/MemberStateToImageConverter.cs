using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	/// <summary>
	/// Converts memeber's status into an icon.
	/// </summary>
	internal class MemberStateToImageConverter : IValueConverter 
	{
		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Stays null if the resource lookup fails or yields no image, so the binding then
			// shows no icon.
			ImageSource ret = null;
			if (value is MemberState)
			{
				switch ((MemberState)value)
				{
					case MemberState.Attached:
						GetImage(ref ret, "Global16x16StatusAImage");
						break;
					// Pending and Removing share the warning icon; the tooltip converter is what
					// tells them apart.
					case MemberState.Pending :  
						GetImage(ref ret, "Warning20x18WarnAImage"); 
						break;
					case MemberState.Removing:  
						GetImage(ref ret, "Warning20x18WarnAImage");  
						break;
					case MemberState.UnauthorizedAndDetached:
						GetImage(ref ret, "LockedKey18x14B1AlertAImage");
						break;
					case MemberState.Unknown:  
						GetImage(ref ret, "GlobalCrossed16x16StatusAImage");  
						break;
					case MemberState.Undefined:
						// Purposefully drop through to "Warning" to catch potential serenity bugs
					default:
						GetImage(ref ret, "Warning20x18WarnAImage");
						break;
				}
			}
			else
			{
				// Anything that is not a MemberState, including null, gets the warning icon.
				GetImage(ref ret, "Warning20x18WarnAImage");
			}

			return ret;
		}
		/// <summary>
		/// ConvertBack
		/// </summary>
		/// <param name="value">unused</param>
		/// <param name="targetType">unused</param>
		/// <param name="parameter">unused</param>
		/// <param name="culture">unused</param>
		/// <returns>an exception since this is not supported</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		// GrPC sometimes issues are happening related to image retrieval.  We really dont want our UI to go down due to image availability
		private void GetImage(ref ImageSource imageSource, string resourceKey)
		{
			try
			{
				// find resource is more reliable then Application.Current[...]
				var val = Application.Current?.FindResource(resourceKey) as ImageSource;
				if (val != null)
				{
					imageSource = val;
				}
			}
			catch (Exception e)
			{
				Log.DebugException("GetImage exception:", e);
				imageSource = null;
			}
		}
	}
}
