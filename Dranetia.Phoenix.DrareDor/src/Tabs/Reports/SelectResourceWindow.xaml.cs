/*
 * Sets up the high-visibility resource selection dialog so that, once loaded, a MoveWindowHelper
 * wrapping it runs EnsureWindowOnWorkspace.
 */
using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /// <summary>
    /// Interaction logic for SelectResourceWindow.xaml
    /// </summary>
    public partial class SelectResourceWindow : HighVisibilityDialog
    {
        /// <summary>
        /// Constructor for the SelectResourceWindow
        /// </summary>
        public SelectResourceWindow()
        {
            InitializeComponent();

            // The workspace check waits for Loaded, when WPF has laid out the window, rather than
            // running in the constructor before the window is shown.
            Loaded += SelectResourceWindow_Loaded;
        }

        private void SelectResourceWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var windowToolbox = new MoveWindowHelper(this);
            windowToolbox.EnsureWindowOnWorkspace();
        }
    }
}
