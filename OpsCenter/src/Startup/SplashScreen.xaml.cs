/*
 * A splash screen window that attaches per-monitor DPI handling, builds its XAML content and then
 * binds to the view model it is given.
 */
using Dranetia.Phoenix.Common.Instrumentation;
using Dranetia.Phoenix.Common.PerMonitorDpi;

using System.Windows;

namespace Dranetia.Phoenix.UI.Startup
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : Window
    {
        private readonly SplashScreenViewModel _viewModel;

        public SplashScreen(SplashScreenViewModel viewModel)
        {
            new PerMonitorDpiBehavior(this);

            _viewModel = viewModel;
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
