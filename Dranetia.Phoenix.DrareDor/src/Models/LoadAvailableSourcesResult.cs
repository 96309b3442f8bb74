/*
 * Carries the loaded selectable sources; the constructor sets only AvailableSources, so
 * TreeCollection stays null until a caller assigns it.
 */
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using System.Collections.ObjectModel;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class LoadAvailableSourcesResult
    {
        public LoadAvailableSourcesResult(ObservableCollection<SelectionItem<ISourceTag>> availableSources)
        {
            AvailableSources = availableSources;
        }

        public ObservableCollection<SelectionItem<ISourceTag>> AvailableSources { get; set; }

        public ObservableCollection<IReportSourceTreeNode> TreeCollection { get; set; }
    }
}
