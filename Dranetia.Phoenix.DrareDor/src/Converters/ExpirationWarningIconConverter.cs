using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Util;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	public class ExpirationWarningIconConverter : ConverterBase, IMultiValueConverter
	{
		#region Public Constructor

		/// <summary>
		/// Default Constructor
		/// </summary>
		/// <param name="iconHelper">Icon helper</param>
		public ExpirationWarningIconConverter(IAppResourceHelper iconHelper)
		{
			_iconHelper = iconHelper;
		}

		/// <summary>
		/// Runtime Constructor
		/// </summary>
		public ExpirationWarningIconConverter()
		{
			_iconHelper = new AppResourceHelper();
		}

		#endregion Public Constructor

		#region Private Member Variables / Constants

		/// <summary>
		/// Icon helper to look up images
		/// </summary>
		private readonly IAppResourceHelper _iconHelper;

		/// <summary>
		/// Number of days to display the warning before the feature is expired
		/// </summary>
		private const int NUMBER_OF_DAYS_OF_WARNING = 30;

		/// <summary>
		/// Name of the warning icon image in the DrareDor Resource Dictionary
		/// </summary>
		private const string WARNING_ICON_NAME = "Warning16x14WarnAImage";

		#endregion

		/// <summary>
		/// Expiration warning image converter method
		/// </summary>
		/// <param name="values">DateTime values to compare for determining which image to use</param>
		/// <param name="targetType">Target type</param>
		/// <param name="parameter">Optional number of days of warning</param>
		/// <param name="culture">Culture info</param>
		/// <returns>Warning image when the expiration date is within the warning period</returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Any exception is logged and no icon is shown, so a bad binding never breaks
			// rendering.
			try
			{
				if (!Validate(values, 2))
				{
					return System.Windows.Data.Binding.DoNothing;
				}

				// A non-negative int parameter overrides the 30-day window. A negative value, or a
				// non-int such as a XAML string, keeps the default.
				int numberOfDaysOfWarning = ExpirationWarningIconConverter.NUMBER_OF_DAYS_OF_WARNING;
				if (parameter is int)
				{
					int value = (int)parameter;
					numberOfDaysOfWarning = value >= 0 ? value : numberOfDaysOfWarning;
				}

				DateTime? expirationDate = values[0] as DateTime?;
				DateTime? currentDate = values[1] as DateTime?;

				// This should never happen, but if it does, then don't show the Warning
				if (!expirationDate.HasValue || !currentDate.HasValue)
				{
					return System.Windows.Data.Binding.DoNothing;
				}

				// Compare the dates to determine if we're within the threshold to display the Warning.
				if (expirationDate.Value <= currentDate.Value.AddDays(numberOfDaysOfWarning))
				{
					return _iconHelper.GetImage(ExpirationWarningIconConverter.WARNING_ICON_NAME);
				}

				return System.Windows.Data.Binding.DoNothing;
			}
			catch (Exception e)
			{
				Log.DebugException("Exception in expiration Icon converter", e);
				return System.Windows.Data.Binding.DoNothing;
			}
			
		}

		/// <summary>
		/// Not implemented method
		/// </summary>
		/// <param name="value">Not Used</param>
		/// <param name="targetTypes">Not Used</param>
		/// <param name="parameter">Not Used</param>
		/// <param name="culture">Not Used</param>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
