/*
 * Multi-binding converter that turns a list of selected data source IDs into text with one line
 * per source. It looks each ID up in a ResponseConfigurationWindowViewModel's data source models.
 * The conversion runs one way only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public class SelectedDataSourcesToTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] must be the ID list and values[1] the view model.
            if (values.Length != 2)
            {
                throw new InvalidOperationException("Invalid number of arguments");
            }

            // Binding.DoNothing leaves the target's current text in place while either input is
            // missing or not yet set.
            if (values[0] == null || values[1] == null || values.Any(v => v == DependencyProperty.UnsetValue))
            {
                return Binding.DoNothing;
            }

            // Inputs of other types become null through the as casts, and the converter then
            // returns an empty string.
            var selectedDataSources = values[0] as List<string>;
            
            string selectedDataSourceText = "";

            var viewModel = values[1] as ResponseConfigurationWindowViewModel;
            if (viewModel != null && selectedDataSources?.Count > 0)
            {
                foreach (string id in selectedDataSources)
                {
                    // Takes the first model whose SourceID matches; an unknown ID is shown as the
                    // raw ID. For example, ["a","b"] with only "a" known gives a's
                    // DisplayNameWithNumber, a newline, "b" and a newline.
                    DrareDorDataSourceModel drareDorDataSourceModel =
                        viewModel.DrareDorDataSourceModels.FirstOrDefault(d => d.SourceID.Equals(id));
                    if (drareDorDataSourceModel != null)
                    {
                        selectedDataSourceText += drareDorDataSourceModel.DisplayNameWithNumber + Environment.NewLine;
                    }
                    else
                    {
                        selectedDataSourceText += id + Environment.NewLine;
                    }
                }
            }

            return selectedDataSourceText;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
