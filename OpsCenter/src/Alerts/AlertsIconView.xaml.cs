/*
 * Places the single alerts view owned by the alerts manager inside this icon's popup each time the
 * popup opens. Because the view is shared, it is moved here from whatever parent held it before.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Components.Buttons;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// Interaction logic for AlertsIconView.xaml
    /// </summary>
    public partial class AlertsIconView : UserControl
    {
        public AlertsIconView()
        {
            InitializeComponent();

            this.Unloaded += AlertsIconView_Unloaded;
        }

        void AlertsIconView_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void PopupOpening(object sender, System.EventArgs e)
        {
            var alertsView = ViewModel.AlertsManager.AlertsView;

            // A WPF element can have only one parent, so the view must be detached before it is
            // assigned to the wrapper.
            if (alertsView.Parent != null)
            {
                alertsView.Parent.RemoveChild(alertsView);
            }

            alertsViewWrapper.Child = alertsView;
        }

        public AlertsIconViewModel ViewModel
        {
            get
            {
                return DataContext as AlertsIconViewModel;
            }
        }
    }
}
