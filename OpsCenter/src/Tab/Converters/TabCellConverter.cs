/*
 * Builds one cell view model per cell definition. Each definition is paired with the cell info at
 * its Index, and the view model type is picked by the info's content type. Any exception stops the
 * build, and whatever was built so far is returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab.Converters
{
    public class TabCellConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var viewModels = new List<CellViewModelBase>();

            try
            {
                // A wrong type gives null, and the foreach over a null list throws. That, like a
                // values array shorter than two, lands in the catch and returns an empty list.
                var cellDefinitions = values[0] as IList<ISerCellDefinition>;
                var cellInfoList = values[1] as IList<ISerCell>;

                foreach (var cellDef in cellDefinitions)
                {
                    CellViewModelBase viewModel = null;

                    // An Index past the end of the list gives null info. For example, with 3
                    // infos, a definition with Index 5 gets an empty cell.
                    var info = cellInfoList.Count > cellDef.Index ? cellInfoList[(int) cellDef.Index] : null;

                    // The definition and the possibly null info are passed to the located view
                    // model under the keys CellViewModelBase defines.
                    var context = new ViewModelContext(new Dictionary<string, object>
                    {
                        {CellViewModelBase.CellDefinitionKey, cellDef},
                        {CellViewModelBase.CellInfoKey, info}
                    });

                    // Missing info, or a content type other than Video, Plugin or OverlayPlugin,
                    // falls to the empty cell view model.
                    if (info != null && info.ContentType == CellContentType.Video)
                    {
                        viewModel = ViewModelLocator.LocateViewModel<VideoCellViewModel>(context);
                    }
                    else if (info != null && info.ContentType == CellContentType.Plugin)
                    {
                        viewModel = ViewModelLocator.LocateViewModel<PluginCellViewModel>(context);
                    }
                    else if (info != null && info.ContentType == CellContentType.OverlayPlugin)
                    {
                        viewModel = ViewModelLocator.LocateViewModel<OverlayPluginCellViewModel>(context);
                    }
                    else
                    {
                        viewModel = ViewModelLocator.LocateViewModel<EmptyCellViewModel>(context);
                    }
                    viewModels.Add(viewModel);
                }
            }
            catch (Exception ex)
            {
                // Only logged at debug level; the models added before the failure are still
                // returned, so the list can be shorter than the definitions.
                Log.DebugException(ex);
            }

            return viewModels;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
