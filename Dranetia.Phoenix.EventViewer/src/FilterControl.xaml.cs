/*
 * Forwards filter UI events to the MainViewModel in this control's DataContext: severity range
 * changes, clearing the situation when a category is picked, and toggling match-camera on a label
 * double-click.
 */
using Dranetia.Phoenix.Common.Components.ComboBoxes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dranetia.Phoenix.EventViewer
{
    /// <summary>
    /// Interaction logic for FilterControl.xaml
    /// </summary>
    public partial class FilterControl : UserControl
    {        
        public FilterControl()
        {
            InitializeComponent();
        }

        private void SeverityRangeControl_SeverityRangeChanged(string arg1, string arg2)
        {
            if (this.MainViewModel != null)
            {
                this.MainViewModel.SeverityRangeChanged(arg1, arg2);
            }
        }

        private void SitCategoryFilterSelectorBox_ItemSelected(object sender, ItemSelectedEventArgs e)
        {
            this.MainViewModel.Situation = null;               
        }

        /// <summary>
        /// Read from DataContext on every access; null when the context is not a MainViewModel.
        /// </summary>
        public MainViewModel MainViewModel
        {
            get
            {
                return this.DataContext as MainViewModel;
            }
        }

        private void Label_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.MainViewModel != null)
            {
                // Each double-click flips the flag.
                this.MainViewModel.UseMatchCamera = !this.MainViewModel.UseMatchCamera;
            }
        }
    }
}
