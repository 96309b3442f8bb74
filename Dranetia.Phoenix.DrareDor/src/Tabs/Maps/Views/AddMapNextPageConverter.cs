/*
 * Chooses the wizard page that follows the map-type step. A multi-binding supplies the selected
 * option, then the import follow-up page, then the site-plan calibration page, in that order. The
 * converter returns one of those two pages, or leaves the target unchanged.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using Xceed.Wpf.Toolkit;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Views
{
    public class AddMapNextPageConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Until every binding has resolved, Binding.DoNothing keeps the target's current value
            // instead of setting null.
            if (values.Any(v => v == null || v == DependencyProperty.UnsetValue))
            {
                return Binding.DoNothing;
            }

            var selected = (MapTypeSelectionOption)values[0];
            var importNextPage = (WizardPage)values[1];
            var sitePlanCalibration = (WizardPage)values[2];

            if (selected == MapTypeSelectionOption.EsriWorldMap)
            {
                return sitePlanCalibration;
            }

            if (selected == MapTypeSelectionOption.DwgGeoDb)
            {
                return importNextPage;
            }

            // Any other option keeps whatever next page is already set.
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
