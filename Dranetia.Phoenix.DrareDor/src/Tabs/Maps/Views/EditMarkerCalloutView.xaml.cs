using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Views
{
    /// <summary>
    /// Interaction logic for EditMarkerCalloutView.xaml
    /// </summary>
    public partial class EditMarkerCalloutView : UserControl, ICloseable
    {
        public EditMarkerCalloutView()
        {
            InitializeComponent();

            DataContextChanged += EditFeatureCalloutView_DataContextChanged;
        }

        /// <summary>
        /// Any data context opens the popup only when it is an EditMarkerCalloutViewModel; null or
        /// another type leaves it closed.
        /// </summary>
        void EditFeatureCalloutView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // call close always to handle cases where view model is switched while open.
            Popup.IsOpen = false;

            if (e.NewValue is EditMarkerCalloutViewModel viewModel)
            {
                Popup.IsOpen = true;
            }
        }

        /// <summary>
        /// Gets or sets the dialog result value, which is the value that is returned from ShowDialog.
        /// </summary>
        public bool? DialogResult { get; set; }

        /// <summary>
        /// Closes only the popup; DialogResult is not set here.
        /// </summary>
        public void Close()
        {
            Popup.IsOpen = false;
        }
    }
}
