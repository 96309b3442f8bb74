/*
 * Code-behind for the About dialog, a HighVisibilityDialog whose constructor only loads its XAML
 * content.
 */
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Prime.User
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : HighVisibilityDialog
    {
        public AboutWindow()
        {
            InitializeComponent();
        }
    }
}
