/*
 * Maps the reason a VxElevate connection failed to a localized message. Six ConnectionStatusReason
 * values have their own text. Any other reason, a null, or a value that is not this enum gets the
 * generic unknown message.
 */
using System;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Serenity.Enums;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	public class VxElevateConnectionStatusReasonToStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is ConnectionStatusReason)
			{
				switch ((ConnectionStatusReason)value)
				{
					case ConnectionStatusReason.Expired:
						return PhoenixStrings.VxElevateConnectionFailureMsgCredentialExpired;

					case ConnectionStatusReason.Denied:
						return PhoenixStrings.VxElevateConnectionFailureMsgDenied;

					case ConnectionStatusReason.Interrupted:
						// Interrupted is shown with the resource named for expiry, while Expired
						// uses the credential-expired resource.
						return PhoenixStrings.VxElevateConnectionFailureMsgExpired;

					case ConnectionStatusReason.Missing:
						return PhoenixStrings.VxElevateConnectionFailureMsgMissing;

					case ConnectionStatusReason.Unavailable:
						return PhoenixStrings.VxElevateConnectionFailureMsgUnavailable;

					case ConnectionStatusReason.Dissociated:
						return PhoenixStrings.VxElevateConnectionFailureMsgRemoved;
				}
			}

			return PhoenixStrings.VxElevateConnectionFailureUnknown;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
