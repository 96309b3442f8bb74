/*
 * Code-behind for the alerts list control. It exposes view-model state to XAML bindings,
 * forwarding ViewMode to and from the AlertsViewModel in the DataContext and supplying localized
 * tooltips for the banner's expand and collapse buttons.
 */
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.Tucson;
using Dranetia.Phoenix.UI.Util;
using Functional.Option;

namespace Dranetia.Phoenix.UI.Alerts
{
    public partial class AlertsView: UserControl
    {
        public AlertsView()
        {
            InitializeComponent();

        }

        public AlertsViewModel ViewModel
        {
            get
            {
                return DataContext as AlertsViewModel;
            }
        }

        public AlertsViewMode ViewMode
        {
            get
            {
                return ViewModel.ViewMode;
            }
            set
            {
                // Setting the mode makes the view model rebuild its filtered list, unless the
                // mouse is over a collapsed banner that is showing an alert.
                ViewModel.ViewMode = value ;
            }
        }

        public bool IsEventViewerPluginAvailable
        {
            get
            {
                // Null-conditional, so the binding reads false before any DataContext is assigned.
                return ViewModel?.IsEventViewerPluginAvailable ?? false;
            }
        }

        public string ExpandAlertsBannerWindowButtonTooltip
        {
            get
            {
                return PhoenixStrings.ExpandAlertsBannerWindowButtonTooltip;
            }
        }

        public string CollapseAlertsBannerWindowButtonTooltip
        {
            get
            {
                return PhoenixStrings.CollapseAlertsBannerWindowButtonTooltip;
            }
        }
    }
}
