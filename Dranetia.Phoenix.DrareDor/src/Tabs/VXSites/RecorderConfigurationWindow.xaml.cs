/*
 * Code-behind for the recorder configuration dialog, a HighVisibilityDialog whose constructor only
 * builds its XAML-defined content.
 */
using Dranetia.Phoenix.Common.Dialogs;
using System.Windows;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    /// <summary>
    /// Interaction logic for RecorderConfigurationWindow.xaml
    /// </summary>
    public partial class RecorderConfigurationWindow : HighVisibilityDialog
    {
        public RecorderConfigurationWindow()
        {
            InitializeComponent();
        }
    }
}
