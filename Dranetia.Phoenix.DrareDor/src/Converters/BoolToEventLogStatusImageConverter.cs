/*
 * Turns a bound boolean into one of two status images looked up in application resources, and
 * caches each image after its first successful lookup.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	internal class BoolToEventLogStatusImageConverter : IValueConverter
	{
		#region Properties

		private ImageSource _eventLogEnable;
		public System.Windows.Media.ImageSource EventLogEnable
		{
			get
			{
				return GetImage(ref _eventLogEnable, "CheckCircle12x12StatusAImage");
			}
		}

		private ImageSource _eventLogDisable;
		public System.Windows.Media.ImageSource EventLogDisable
		{
			get
			{
				return GetImage(ref _eventLogDisable, "Denied12x12AlertAImage");
			}
		}

		#endregion

		#region Functions

		public object Convert( object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null counts as false, and a non-null value that is not a bool throws on the cast.
			if (value != null && (bool) value)
			{
				return EventLogEnable;
			}
			return EventLogDisable;
		}

		private ImageSource GetImage(ref ImageSource imageSource, string resourceKey)
		{
			// With no running application nothing is cached, so the lookup runs again on the next
			// read; FindResource throws if the key is not found.
			if (imageSource == null && Application.Current != null)
			{
				imageSource = Application.Current.FindResource(resourceKey) as ImageSource;
			}
			return imageSource;
		}

	    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	    {
	        throw new NotImplementedException();
	    }
	    #endregion Functions
	}
}
