/*
 * Detail panel for an access point that ties its view model's event subscriptions to the control's
 * time in the visual tree: Loaded subscribes and Unloaded unsubscribes. Both handlers read the
 * DataContext set by DetailsView on navigation, and do nothing if it is not an
 * AccessPointDetailsViewModel.
 */
using VxMap.UI.Events;
using VxMap.UI.ViewModels;
using System.Windows;
using UILib = VxMap.UI.Utilities;

namespace VxMap.UI.Views
{
    /// <summary>
    /// This should not be subclassed as it's XAML will not be inhereted or reused
    /// </summary>
    public partial class AccessPointDetailsView : DetailsView
    {
        public AccessPointDetailsView()
        {
            InitializeComponent();

            Loaded += AccessPointDetailsView_Loaded;
            Unloaded += AccessPointDetailsView_Unloaded;
        }

        private void AccessPointDetailsView_Unloaded(object sender, RoutedEventArgs e)
        {
            (DataContext as AccessPointDetailsViewModel)?.UnsubscribeToEvents();
        }

        private void AccessPointDetailsView_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as AccessPointDetailsViewModel)?.SubscribeToEvents();
        }
    }
}
