/*
 * Confirmation dialog for a lost connection that stays above other windows. Its view model is
 * resolved from the container. The dialog hands itself to that view model as its Closeable. A
 * value-changed handler on IsVisible copies the dialog's visibility into the view model's IsActive
 * flag, and the handler is removed when the dialog unloads.
 */
using System;
using Unity;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.UI.ViewModel;
using System.ComponentModel;
using System.Windows;

namespace Dranetia.Phoenix.UI.Dialogs
{
    public class ConnectionLostDialog : ConfirmationDialog
    {
        public ConnectionLostDialog():base(ViewModelLocator.Container.Resolve<ConnectionLostDialogViewModel>())
        {
            Topmost = true;
            Unloaded += ConnectionLostDialog_Unloaded;
            DependencyPropertyDescriptor.FromProperty(IsVisibleProperty, typeof(ConnectionLostDialog)).AddValueChanged(this, IsVisiblePropertyChanged);

            ConnectionLostDialogViewModel viewModel = DataContext as ConnectionLostDialogViewModel;
            if (viewModel != null)
            {
                viewModel.Closeable = this;
            }
        }

        private void ConnectionLostDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler matters because AddValueChanged on a
            // DependencyPropertyDescriptor keeps a strong reference to the dialog until it is
            // removed.
            DependencyPropertyDescriptor.FromProperty(IsVisibleProperty, typeof(ConnectionLostDialog)).RemoveValueChanged(this, IsVisiblePropertyChanged);
        }

        private void IsVisiblePropertyChanged(object sender, EventArgs e)
        {
            ViewModel.IsActive = IsVisible;
        }

        private ConnectionLostDialogViewModel ViewModel
        {
            get { return DataContext as ConnectionLostDialogViewModel; }
        }
    }
}
