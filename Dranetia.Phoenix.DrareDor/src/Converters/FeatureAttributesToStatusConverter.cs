/*
 * Derives a localized license status from a multi-binding of current time, expiry time and an
 * in-progress flag. The flag wins. Otherwise both times go through UtcToLocalTimeConverter and are
 * compared against a 30-day warning window. Any exception, such as a missing value or a non-bool
 * flag, is logged as a warning, and the binding is left unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    public class FeatureAttributesToStatusConverter : IMultiValueConverter
    {

        /// <summary>
        /// The warning window in days for the ExpiresSoon status.
        /// </summary>
        const int EXPIRE_SOON_DAYS_COUNT = 30;

        readonly UtcToLocalTimeConverter _utcToLocalTimeConverter = new UtcToLocalTimeConverter();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            object returnValue;

            try
            {
                // The direct cast of values[2] means a null or non-bool flag throws and ends in
                // the catch block.
                if ((bool)values[2])
                {
                    returnValue = PhoenixStrings.License_Status_InProgress;
                }
                else
                {
                    // A missing current time falls back to DateTime.Now, which is local time, so
                    // it can be compared with the converted expiry.
                    DateTime currentDate = values[0] == null
                        ? DateTime.Now
                        : (DateTime)_utcToLocalTimeConverter.Convert(values[0], typeof(DateTime), parameter, culture);
                    // A null expiry becomes DateTime.MinValue, which the checks below treat as no
                    // expiry, so the status is Active.
                    DateTime expireDate = values[1] == null
                        ? DateTime.MinValue
                        : (DateTime)_utcToLocalTimeConverter.Convert(values[1], typeof(DateTime), parameter, culture);

                    // Example: with expiry 19 days ahead, the first check fails, but current plus
                    // 30 days passes expiry, giving ExpiresSoon. With expiry 45 days ahead the
                    // result is Active, and with expiry already passed it is Expired.
                    if (expireDate != DateTime.MinValue && currentDate > expireDate)
                    {
                        returnValue = PhoenixStrings.License_Status_Expired;
                    }
                    else if (expireDate != DateTime.MinValue && currentDate.AddDays(EXPIRE_SOON_DAYS_COUNT) > expireDate)
                    {
                        returnValue = PhoenixStrings.License_Status_ExpiresSoon;
                    }
                    else
                    {
                        returnValue = PhoenixStrings.License_Status_Active;
                    }
                }
            }
            catch (Exception ex)
            {
                // Binding.DoNothing keeps the previous status text instead of showing an empty
                // one.
                Log.WarnException(ex);
                returnValue = Binding.DoNothing;
            }

            return returnValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
