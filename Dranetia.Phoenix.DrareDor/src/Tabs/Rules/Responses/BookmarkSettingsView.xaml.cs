/*
 * Code-behind for a WPF user control for bookmark settings; its constructor loads the XAML-defined
 * content through InitializeComponent.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for BookmarkSettingsView.xaml
    /// </summary>
    public partial class BookmarkSettingsView : UserControl
    {
        public BookmarkSettingsView()
        {
            InitializeComponent();
        }
    }
}
