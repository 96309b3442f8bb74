/*
 * Code-behind for the maps tab, whose one handler starts the import utility. It builds an
 * ImportUtilityViewModel from services resolved through ViewModelLocator plus new ArcPy and Sqlite
 * instances. It then hands that view model to the global window manager's add-map dialog and
 * afterwards runs the tab view model's LoadedCommand.
 */
using Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Phoenix.DrareDor.Models;
using GalaSoft.MvvmLight;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ImportUtility.Services.ArcPy;
using Dranetia.Phoenix.DrareDor.Tabs.ImportUtility.Services.Sqlite;
using Dranetia.Phoenix.DrareDor.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Views
{
    /// <summary>
    /// Interaction logic for MapsTabView.xaml
    /// </summary>
    public partial class MapsTabView : UserControl
    {
        public MapsTabView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the import utility (a DWG imported into a geodatabase) as SelectMapViewModel's
        /// AddGeodatabase does, then reloads the maps.
        /// </summary>
        private void ImportUtilityButton_Click(object sender, RoutedEventArgs e)
        {
            var windowManager = ViewModelLocator.Resolve<IGlobalWindowManager>();
            // The dialog gets its own fresh ArcPy and Sqlite objects. Afterwards, LoadedCommand
            // runs only when DataContext is a MapsTabViewModel; through the null-conditional, any
            // other context makes it a no-op.
            windowManager.ShowAddMapDialog(new ImportUtilityViewModel(windowManager, ViewModelLocator.Resolve<ISerenityClientService>(),
                new ArcPy(), new Sqlite(), ViewModelLocator.Resolve<IFileIO>()));
            (DataContext as MapsTabViewModel)?.LoadedCommand.ExecuteIfCan(null);
        }
    }
}
