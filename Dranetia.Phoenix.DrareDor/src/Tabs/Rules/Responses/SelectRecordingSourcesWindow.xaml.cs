/*
 * Code-behind for a dialog window derived from LargeHighVisibilityDialog; its constructor only
 * loads the window's XAML-defined content.
 */
using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    /// <summary>
    /// Interaction logic for SelectRecordingSourcesWindow.xaml
    /// </summary>
    public partial class SelectRecordingSourcesWindow : LargeHighVisibilityDialog
    {
        public SelectRecordingSourcesWindow()
        {
            InitializeComponent();
        }
    }
}
