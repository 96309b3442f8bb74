using System.Windows;

namespace Dranetia.Phoenix.UI.MainWindow
{
    /// <summary>
    /// The application's main window. App shows it first, empty, off screen and out of the taskbar, so the
    /// login window and the windows after it have Application.Current.MainWindow as their owner.
    /// </summary>
    public partial class HiddenMainWindow : Window
    {
        public HiddenMainWindow()
        {
            InitializeComponent();
        }
    }
}
