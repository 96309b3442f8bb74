/*
 * Code-behind for the shared-display login dialog. It only loads the content defined in its XAML.
 */
using Dranetia.Phoenix.Common.Dialogs;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// Interaction logic for SharedDisplayLoginWindow.xaml
    /// </summary>
    public partial class SharedDisplayLoginWindow : HighVisibilityDialog
    {
        public SharedDisplayLoginWindow()
        {
            InitializeComponent();
        }
    }
}
