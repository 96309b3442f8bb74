/*
 * Code-behind for a WPF view; the constructor only loads the view's XAML-defined content through
 * InitializeComponent.
 */
using Dranetia.Phoenix.Common.Components;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    /// <summary>
    /// Interaction logic for RecordingSettingsView.xaml
    /// </summary>
    public partial class RecordingSettingsView
    {
        public RecordingSettingsView()
        {
            InitializeComponent();
        }
    }
}
