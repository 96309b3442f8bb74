/*
 * Decides whether a password box is shown from five boolean bindings, read in this order: none,
 * Phoenix logon, Kantech, Diamond and password changed. The box is visible unless the none option
 * is set. Even with none set, it shows for a Diamond Phoenix logon that is not Kantech and whose
 * password is unchanged.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    class ShowPasswordBoxConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Implementation

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Post-incrementing index reads positions 0 to 4 in order. Moving any of these lines
            // changes which binding each flag comes from.
            int index = 0;
            bool isNone = Dranetia.Phoenix.Common.Extensions.ConverterExtensions.ExtractValue<bool>(values, index++, false);
            bool isPhoenixLogon = Dranetia.Phoenix.Common.Extensions.ConverterExtensions.ExtractValue<bool>(values, index++, false);
            bool isKantech = Dranetia.Phoenix.Common.Extensions.ConverterExtensions.ExtractValue<bool>(values, index++, false);
            bool isDiamond = Dranetia.Phoenix.Common.Extensions.ConverterExtensions.ExtractValue<bool>(values, index++, false);
            bool isPasswordChanged = Dranetia.Phoenix.Common.Extensions.ConverterExtensions.ExtractValue<bool>(values, index++, false);

            // Whenever the none flag is false the box is visible, whatever the other flags are.
            if (!isNone)
            {
                return Visibility.Visible;
            }

            // Example: none, Phoenix logon and Diamond true, with Kantech and password changed
            // false, gives Visible. Setting password changed to true then gives Collapsed.
            if (isPhoenixLogon && !isPasswordChanged && !isKantech && isDiamond)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Returns the bool when the value is a boxed bool and false for anything else, including
        /// null.
        /// </summary>
        private static bool ConvertValueToBool(object value)
        {
            if (!(value is bool))
            {
                return false;
            }

            return (bool) value;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
