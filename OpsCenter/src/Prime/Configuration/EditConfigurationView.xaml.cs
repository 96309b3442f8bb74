/*
 * Code-behind for the workstation edit form that manages focus and keeps the monitor number box in
 * step with its view model. Once a ConfigureWorkstationWindowViewModel becomes the data context,
 * it listens to the edit view model's property notifications. It refocuses each password box when
 * its masking toggles. When the view becomes visible or the server alias binding updates, it
 * selects and focuses the workstation name. It also hands out its two password boxes so the window
 * can pass them to the save command.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    /// <summary>
    /// Interaction logic for EditConfigurationView.xaml
    /// </summary>
    public partial class EditConfigurationView
    {
        public EditConfigurationView()
        {
            InitializeComponent();
            // Both masking handlers return focus to the box whose masking changed.
            passwordTextbox.MaskingChanged += PasswordTextbox_MaskingChanged;
            sharedModePasswordTextbox.MaskingChanged += SharedModePasswordTextbox_MaskingChanged;
            DataContextChanged += EditConfigurationView_DataContextChanged;
        }

        /// <summary>
        /// Get array of password controls.
        /// </summary>
        /// <returns>Array of SePasswordBox that may need to be toggled since they were the last thing with focus.</returns>
        public object GetPasswordControls()
        {
            // Returned as a single object so it can be passed straight in as a command parameter;
            // the order is the main password box, then the shared mode one.
            return new object[] { passwordTextbox, sharedModePasswordTextbox };
        }

        private void EditConfigurationView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext != null && DataContext is ConfigureWorkstationWindowViewModel)
            {
                // Subscribes to the nested edit view model rather than the window view model,
                // since that is where IsMonitorNumberUnique is checked.
                var workstation = (DataContext as ConfigureWorkstationWindowViewModel)?.EditConfigurationViewModel as INotifyPropertyChanged;
                if (workstation != null)
                {
                    workstation.PropertyChanged += ViewModel_PropertyChanged;
                }
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Pushing the text to the source again means any validation on that binding is
            // evaluated against the new uniqueness value without the user retyping.
            if (string.Equals(e.PropertyName, nameof(IEditConfigurationViewModel.IsMonitorNumberUnique)))
            {
                // Update the text binding source for the numeric text box of same monitor number
                numberTextBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            }
        }

        private void SharedModePasswordTextbox_MaskingChanged()
        {
            sharedModePasswordTextbox.Focus();
        }

        private void PasswordTextbox_MaskingChanged()
        {
            passwordTextbox.Focus();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                ResetFocus();
            }
        }

        private void serverAliasTextBox_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            ResetFocus();
        }

        private void ResetFocus()
        {
            // Selecting all text first means typing after focus replaces the whole name.
            workstationNameTextbox.SelectAll();
            workstationNameTextbox.DispatcherFocus(Dispatcher);
        }

        private void sharedDisplayPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var control = sender as FrameworkElement;
            // Only a loaded, visible panel is scrolled into view and hands focus to the monitor
            // number box; hiding it does nothing.
            if (control.IsLoaded && control?.IsVisible == true)
            {
                control.BringIntoView();
                numberTextBox.DispatcherFocus(Dispatcher);
            }
        }
    }
}
