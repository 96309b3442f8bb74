/*
 * Message bundling a tab view model, a data source id and an integer index; the constructor stores
 * them unchecked, and all three stay publicly settable, so a recipient can alter what later
 * recipients see.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Messages
{
    public class UpdateMonitorCellDataSourceMessage : MessageBase
    {
        public UpdateMonitorCellDataSourceMessage(ICellParentTabViewModel tabViewModel, string dataSourceId, int index)
        {
            TabViewModel = tabViewModel;
            DataSourceId = dataSourceId;
            Index = index;
        }

        public ICellParentTabViewModel TabViewModel
        {
            get;
            set;
        }

        public string DataSourceId
        {
            get;
            set;
        }

        public int Index
        {
            get;
            set;
        }
    }
}
