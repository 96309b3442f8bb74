/*
 * Code-behind for the main view. The view model is set as DataContext, and its initialization runs
 * from the Loaded event through a RunOnce wrapper.
 */
using System.Windows;
using System.Windows.Controls;
using Common.Threading;
using VxMap.UI.ViewModels;
using Prism.Regions;

namespace VxMap.UI.Views
{
    public partial class MainView : UserControl
    {
        readonly RunOnce _loadAction;

        public MainView(MainViewModel viewModel, IRegionManager regionMgr)
        {
            // Set before InitializeComponent so that bindings in the XAML resolve against the view
            // model as soon as they are created.
            DataContext = viewModel;

            InitializeComponent();

            // WPF can raise Loaded more than once, for example when the control is re-attached to
            // the visual tree.
            Loaded += MainView_Loaded;

            _loadAction = new RunOnce(OnViewLoaded);
        }

        private void OnViewLoaded()
        {
            ViewModel.Initialize();
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            _loadAction.Run();
        }

        /// <summary>
        /// Is null if DataContext is later replaced with something other than a MainViewModel.
        /// </summary>
        private MainViewModel ViewModel => DataContext as MainViewModel;
    }
}
