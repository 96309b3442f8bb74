/*
 * Builds a display message for a license event. Convert picks a resource format string by event
 * type and, for counted events, formats an amount. It then fills the format's placeholder with
 * that amount. Channel counts are formatted as whole numbers with grouping, and year-based amounts
 * with one decimal place.
 */
using System;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	/// <summary>
	/// Converts a <see cref="LicenseSupEventModel"/> to a display message
	/// </summary>
	public class LicenseSupEventValueConverter : IValueConverter
	{
		/// <summary>
		/// Uses the current culture: in an English culture, 1500 renders as 1,500 with n0, and 2.5
		/// renders as 2.5 with n1.
		/// </summary>
		private const string INTEGER_FORMAT = "{0:n0}";
		private const string FLOAT_FORMAT = "{0:n1}";

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			LicenseSupEventModel supEvent = value as LicenseSupEventModel;

			// Both strings start empty. A null model, a null type or an unmatched type therefore
			// returns an empty string, and events that carry no amount format against an empty
			// one.
			string format = string.Empty;
			string amount = string.Empty;
			if (supEvent != null && supEvent.EventType != null)
			{
				switch (supEvent.EventType)
				{
					case SupEventType.ENROLL:

						// A value of exactly 1 picks the singular message, and null or any other
						// value picks the plural one. A null value shows a question mark as the
						// amount.
						format = supEvent.Value == 1 ? PhoenixStrings.LicenseSupCommissionedOneChannelMessage : PhoenixStrings.LicenseSupCommissionedMultipleChannelsMessage;
                        amount = supEvent.Value != null ? string.Format(INTEGER_FORMAT, supEvent.Value) : PhoenixStrings.QuestionMark;
						break;

					case SupEventType.DISENROLL:

						format = supEvent.Value == 1 ? PhoenixStrings.LicenseSupDecommissionedOneChannelMessage : PhoenixStrings.LicenseSupDecommissionedMultipleChannelsMessage;
                        amount = supEvent.Value !=null ? string.Format(INTEGER_FORMAT, supEvent.Value) : PhoenixStrings.QuestionMark;
                        break;

					case SupEventType.BECAME_INSECURE:
					case SupEventType.BECAME_UNKNOWN:

						// These messages take no amount, so amount stays empty.
						format = PhoenixStrings.LicenseSupExpiredMessage;
						break;

					case SupEventType.RENEW:

						format = supEvent.Value == 1 ? PhoenixStrings.LicenseSupExtendedOneChannelYearMessage : PhoenixStrings.LicenseSupExtendedMultipleChannelYearsMessage;
                        amount = supEvent.Value != null ? string.Format(FLOAT_FORMAT, supEvent.Value) : PhoenixStrings.QuestionMark;
						break;

					case SupEventType.UPGRADE:
						format = supEvent.Value == 1 ? PhoenixStrings.LicenseSupInstalledOneChannelYearMessage : PhoenixStrings.LicenseSupInstalledMultipleChannelYearsMessage;
                        amount = supEvent.Value != null ? string.Format(FLOAT_FORMAT, supEvent.Value) : PhoenixStrings.QuestionMark;
						break;
					// EXTEND uses the same installed messages as UPGRADE.
					case SupEventType.EXTEND:
						format = supEvent.Value == 1 ? PhoenixStrings.LicenseSupInstalledOneChannelYearMessage : PhoenixStrings.LicenseSupInstalledMultipleChannelYearsMessage;
						amount = supEvent.Value != null ? string.Format(FLOAT_FORMAT, supEvent.Value) : PhoenixStrings.QuestionMark;
						break;

					case SupEventType.TAMPERED:
						format = PhoenixStrings.LicenseSupTamperedMessage;
						break;
				}
			}

			return string.Format(format, amount);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

	}
}
