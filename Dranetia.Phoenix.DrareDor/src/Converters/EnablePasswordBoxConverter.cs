using Dranetia.Phoenix.Common.Extensions;
using System;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Converters;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	/// <summary>
	/// Determines whether the password input is enabled
	/// </summary>
	internal class EnablePasswordBoxConverter : IMultiValueConverter
	{
		/// <summary>
		/// Converts Current IsNew, Credentials have been Set or Device Is Selectable checkstates to a new value to indicate password input is Enabled or not
		/// </summary>
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Index increments keep the reads in binding order. A missing or mistyped slot reads
			// as false.
			int currentIndex = 0;
			// Validate value types
			bool isNew = values.ExtractValue(currentIndex++, false);
			bool areCredentialsSet = values.ExtractValue(currentIndex++, false);
			bool didCredentialSetOperationError = values.ExtractValue(currentIndex++, false);
			bool isAtLeastOneDeviceSelectable = values.ExtractValue(currentIndex++, false);
			bool isAtLeastOneDeviceNotCommissioned = values.ExtractValue(currentIndex++, false);
			bool areAllDevicesSelected = values.ExtractValue(currentIndex++, false);

			// Partial selection: an existing device is editable unless credentials are already set
			// with no error and nothing selectable. A new device needs credentials set, everything
			// commissioned and something selectable.
			if (areAllDevicesSelected == false)
			{
				if (isNew == false)
				{
					// if areCredentialsSet = true, then use didCredentialSetOperationError or isAtLeastOneDeviceSelectable to determine password input validity
					if (areCredentialsSet)
					{
						if (didCredentialSetOperationError || isAtLeastOneDeviceSelectable)
						{
							return true;
						}
					}
					else
					{
						return true;
					}
				}
				else if (areCredentialsSet && isAtLeastOneDeviceNotCommissioned == false && isAtLeastOneDeviceSelectable)
				{
					return true;
				}
			}
			else if (isNew == false && isAtLeastOneDeviceSelectable)
			{
				return true;
			}

			return false;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
