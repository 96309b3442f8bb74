/*
 * Multi-binding converter that yields Visible when the list in the second value holds another
 * entry named like the system in the first value, and Collapsed otherwise or on any error.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;

#endregion

namespace Dranetia.Phoenix.UI.Prime.Systems
{
    public class DuplicateSystemNameVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            { 
                var system = values[0] as SystemModel;
                var systemsList = values[1] as IList<SystemModel>;

                // Names are compared case-sensitively; e.g. two entries both named Core make each
                // Visible, while a null list or a list holding only this system gives Collapsed.
                if (systemsList != null && systemsList.Any(sys => sys != system && string.Equals(sys.Name, system.Name)))
                {
                    Log.Debug($"Duplicate: {system.Name} {system.Address}");
                    return Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // Errors such as fewer than two bound values end here and fall through to
                // Collapsed.
                Log.DebugException(ex);
            }

            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
