/*
 * One-way converter returning true when the bound SystemConnectionState equals the state given as
 * converter parameter.
 */
#region using

using System;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;

#endregion

namespace Dranetia.Phoenix.UI.Prime.Systems
{
    public class SystemConnectionStatusConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                var status = (SystemConnectionState)value;
                // Both casts throw unless value and parameter are boxed SystemConnectionState
                // values, e.g. a parameter passed as a plain string; that is logged and false is
                // returned.
                var filter = (SystemConnectionState)parameter;

                return status == filter;
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
