/*
 * Code-behind for the logs download dialog; its constructor only loads the XAML-defined layout.
 */
namespace Dranetia.Phoenix.UI.Prime.User
{
    using Dranetia.Phoenix.Common.Dialogs;

    /// <summary>
    /// Interaction logic for LogsDownloadWindow.xaml
    /// </summary>
    public partial class LogsDownloadWindow : HighVisibilityDialog
    {
        public LogsDownloadWindow()
        {
            InitializeComponent();
        }
    }
}
