/*
 * Maps service types to resource reference type strings and back, using the same fixed table in
 * both directions. SoftwareMonitor maps to Monitor, so its string does not follow the enum name.
 * Service types outside the table convert to an empty string, which converts back to Unknown, so
 * only the seven listed types survive a round trip.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	/// <summary>
	/// Converter to return the apropriate resource ref type given a service type
	/// </summary>
	internal class ServiceTypeToResourceRefTypeConverter : IValueConverter
	{
		#region Functions

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null or any other type gives an empty string, the same as an unlisted service type.
			if (value == null || !(value is ServiceType))
			{
				return string.Empty;
			}

			var refType = string.Empty;
			// Enum members without a case fall through with refType still empty.
			switch ((ServiceType)value)
			{
				case ServiceType.AlarmInput:
					refType = "AlarmInput";
					break;
				case ServiceType.AccessPoint:
					refType = "AccessPoint";
					break;
				case ServiceType.DataSource:
					refType = "DataSource";
					break;
				case ServiceType.DataStorage:
					refType = "DataStorage";
					break;
				case ServiceType.Device:
					refType = "Device";
					break;
				case ServiceType.SoftwareMonitor:
					refType = "Monitor";
					break;
				case ServiceType.RelayOutput:
					refType = "RelayOutput";
					break;
			}

			return refType;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Anything that is not a string converts back to Unknown.
			if (value == null || !(value is string))
			{
				return ServiceType.Unknown;
			}

			var serviceType = ServiceType.Unknown;

			// Exact, case-sensitive match; any other string comes back
			// as Unknown.
			switch ((string)value)
			{
				case "AlarmInput":
					serviceType = ServiceType.AlarmInput;
					break;
				case "AccessPoint":
					serviceType = ServiceType.AccessPoint;
					break;
				case "DataSource":
					serviceType = ServiceType.DataSource;
					break;
				case "DataStorage":
					serviceType = ServiceType.DataStorage;
					break;
				case "Device":
					serviceType = ServiceType.Device;
					break;
				case "Monitor":
					serviceType = ServiceType.SoftwareMonitor;
					break;
				case "RelayOutput":
					serviceType = ServiceType.RelayOutput;
					break;
			}

			return serviceType;
		}
		#endregion Functions
	}
}
