/*
 * Maps a loading flag, a clip-opened flag, a prepared flag and an optional stale-windows flag to
 * the Visibility of one of three UI parts, chosen by the string parameter.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.ExportPlayer.Converters
{
    public class ExportPlayerLoadingFileToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The first value is cast directly, so it must be a bool. The next two fall back to
            // false while their binding has no value yet.
            bool isLoading = (bool) values[0];
            bool clipOpened = false;
            if (values[1] != DependencyProperty.UnsetValue)
                clipOpened = (bool) values[1];

            bool isPrepared = false;
            if (values[2] != DependencyProperty.UnsetValue)
                isPrepared = (bool) values[2];
            
            bool windowsAreStale = false;
            // The fourth binding is optional. With only three values, the stale flag stays false.
            if (values.Count() >= 4 && values[3] != DependencyProperty.UnsetValue)
                windowsAreStale = (bool) values[3];


            // Stale windows hide every part before the parameter is read, so an unknown parameter
            // is not rejected in that case.
            if (windowsAreStale)
                return Visibility.Hidden;

            bool visible = false;
            switch ((string) parameter)
            {
                case "Player":
                    visible = !isPrepared && clipOpened && !isLoading;
                    break;
                case "LoadingSpinner":
                    visible = isLoading || isPrepared;
                    break;
                case "OpenButton":
                    visible = !(clipOpened || isLoading || isPrepared) && !windowsAreStale;
                    break;
                default:
                    throw new ArgumentException();
            }

            return visible ? Visibility.Visible : Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
