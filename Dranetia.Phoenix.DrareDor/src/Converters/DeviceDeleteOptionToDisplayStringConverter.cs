using System;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Services;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	/// <summary>
	/// Converts the <see cref="DeviceDeleteOptions"/>
	/// </summary>
	public class DeviceDeleteOptionToDisplayStringConverter : IMultiValueConverter
	{
		/// <summary>
		/// Convert the <see cref="DeviceDeleteOptions"/> into their string representations for a labels
		/// </summary>
		/// <param name="value">Value being converted</param>
		/// <param name="targetType">Target Type</param>
		/// <param name="parameter">Not Used</param>
		/// <param name="culture">Culture Information</param>
		public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value != null)
			{
				// The first value is cast directly and throws unless it is a DeviceDeleteOptions;
				// a second value must also exist. A null deviceName becomes empty text.
				DeviceDeleteOptions option = (DeviceDeleteOptions)value[0];
				string deviceName = value[1]?.ToString() ?? string.Empty;

				switch (option)
				{
					// Any option that removes the device from the VX system names the device.
					// Local-only removal and unknown options get the toolbox text.
					case DeviceDeleteOptions.VX_SYSTEM:
					case DeviceDeleteOptions.BOTH:
						return string.Format(PhoenixStrings.RemoveFromVxSystem, deviceName);
					case DeviceDeleteOptions.LOCAL_NETWORK:
					default:
						return PhoenixStrings.RemoveFromVxToolbox;
				}

			}
			return string.Empty;
		}

		public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
