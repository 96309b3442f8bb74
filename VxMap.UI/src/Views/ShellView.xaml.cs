using VxMap.UI.Infrastructure;
using System.ComponentModel;
using System.Windows;

namespace VxMap.UI.Views
{
    /// <summary>
    /// Interaction logic for ShellView.xaml
    /// </summary>
    public partial class ShellView : Window
    {
        private readonly IApplicationModel _appModel;
        public ShellView(IApplicationModel appModel)
        {
            _appModel = appModel;

            InitializeComponent();

            Closing += ShellView_Closing;
        }

        private void ShellView_Closing(object sender, CancelEventArgs e)
        {
            // Window closing is always cancelled and the process exit is handed to the application
            // model.
            e.Cancel = true;

            // Closing may fail if the the connection to the vault goes down. To alleviate this we'll exit the process abruptly without error.
            _appModel.Exit();
        }
    }
}
