using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	/// <summary>
	/// Converter to determine if a particular piece of content matches a device status's content
	/// When matched, returns true or Visibility.Visible, depending in the target type.  Otherwise it return false or Visibility.Collapsed
	/// </summary>
	public class DeviceStatusToBooleanConverter : ConverterBase, IMultiValueConverter
	{
		#region Properties
		/// <summary>
		/// Value indicating whether the return object should be a boolean or a visibility
		/// True, for visibility
		/// False, for bool
		/// </summary>
		public bool ReturnVisibility { get; set; }

		#endregion Properties

		#region Functions
		/// <summary>
		/// When determining if a particular content matches a device status's content,
		/// returns true or Visibility.Visible, depending in the target type.  Otherwise it return false or Visibility.Collapsed
		/// </summary>
		/// <param name="values">
		/// values[0], device is connected
		/// values[1], device status name
		/// values[2], current target name
		/// values[3], rather it is enabled or not
		/// values[4], rather the search is being done or not
		/// </param>
		/// <param name="targetType">bool, visiability</param>
		/// <param name="parameter">empty</param>
		/// <param name="culture">
		/// The culture that will be used in the converter.
		/// This is a read-only property, meaning the Culture cannot be overridden.
		/// </param>
		/// <returns>if the content's visibilities match the status's then true/Visible.  False/Collapsed other wise</returns>
		public object Convert(object[] values, Type targetType,
			object parameter,
			CultureInfo culture)
		{
			//values[0] is Device Connectivity
			//values[1] is the device status
			//values[2] is the content
			//values[3] is the boolean
			//value[4] is SearchInProgress
			if ((!Validate(values, 4)))
			{
				// Fewer values than required give the hidden result rather than an exception, so
				// the element stays collapsed while bindings are still resolving.
				return ConvertToBoolOrVisibility(false, ReturnVisibility);
			}

            // Don't know what could happen, we will always return non visible
            try
			{
				// A fifth value is optional; with only four values a search is treated as not in
				// progress.
				var searchInProg = values.Length == 5 && System.Convert.ToBoolean(values[4]);
				var b = System.Convert.ToBoolean(values[0]);
				var a = System.Convert.ToString(values[1]);
				var c = System.Convert.ToString(values[2]);
				var d = System.Convert.ToBoolean(values[3]);
				// Visible only when the device is connected, no search is running, the status name
				// equals the target name exactly (ordinal, case-sensitive) and the enabled flag is
				// set.
				var r = b && !searchInProg && string.Equals(a, c) && d;
				return ConvertToBoolOrVisibility(r, ReturnVisibility);
			}
			catch (Exception ex)
            {
                // Any conversion failure, such as a value that cannot be turned into a bool, is
                // logged and falls through to the hidden result below.
                Log.WarnException(ex, "Device status to boolean conversion is failed");
            }
			return ConvertToBoolOrVisibility(false, ReturnVisibility);
		}

		/// <summary>
		/// This will never be called
		/// </summary>
		/// <param name="value">unused</param>
		/// <param name="targetTypes">unused</param>
		/// <param name="parameter">unused</param>
		/// <param name="culture">unused</param>
		/// <returns>throws exception</returns>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// The property, not the binding's target type, picks the return type, so ReturnVisibility
		/// must match what the target property expects.
		/// </summary>
		private object ConvertToBoolOrVisibility(bool result, bool returnAsVisibility)
		{
			return returnAsVisibility ? (result ? Visibility.Visible : Visibility.Collapsed) : (object)result;
		}

		#endregion Functions
	}
}
