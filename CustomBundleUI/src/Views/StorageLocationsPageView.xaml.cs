/*
 * Wizard page view for storage locations that keeps the volume list pinned to the bottom as
 * entries are added. It stops following new content once the user scrolls up, and starts again
 * when they scroll back to the bottom.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using CustomBundleUI.Controls;
using CustomBundleUI.ViewModels;
using CustomBundleUI.Properties;
using CustomBundleUI.Core;

namespace CustomBundleUI.Views
{
    /// <summary>
    /// Interaction logic for StorageLocationsPageView.xaml
    /// </summary>
    [Export(typeof(CustomBundleUI.Controls.IWizardPage))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class StorageLocationsPageView : UserControl, CustomBundleUI.Controls.IWizardPage
    { 
        /// <summary>
        /// Starts true, so content added before any user scroll is followed.
        /// </summary>
        private bool _autoScroll = true;

        public StorageLocationsPageView() {
            this.InitializeComponent();
            var s = CustomBundleUI.Properties.Resources.strStorageLocationsPageRemoveButton;
        }

        [ImportingConstructor]
        public StorageLocationsPageView(StorageLocationsPageViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
            // The scroll handler is attached only here, so an instance built with the
            // parameterless constructor does not auto-scroll.
            this.VolumesScrollViewer.ScrollChanged += new ScrollChangedEventHandler(VolumesScrollViewer_ScrollChanged);
        }

        public string PageName
        {
            get { return this.GetType().Name; }
        }

        private void VolumesScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // A change with no extent growth comes from the user scrolling. The check is exact
            // equality, so an offset of 300 against a scrollable height of 300 turns auto mode
            // back on.
            if (e.ExtentHeightChange == 0)
            {
                // Content unchanged : user scroll event
                if (VolumesScrollViewer.VerticalOffset == VolumesScrollViewer.ScrollableHeight)
                {
                    // Scroll bar is in bottom
                    // Set auto-scroll mode
                    _autoScroll = true;
                }
                else
                {
                    // Scroll bar isn't in bottom
                    // Unset auto-scroll mode
                    _autoScroll = false;
                }
            }

            // Content scroll event : auto-scroll eventually
            if (_autoScroll && e.ExtentHeightChange != 0)
            {
                // Content changed and auto-scroll mode set
                // Autoscroll
                VolumesScrollViewer.ScrollToVerticalOffset(VolumesScrollViewer.ExtentHeight);
            }
        }

    }
}
