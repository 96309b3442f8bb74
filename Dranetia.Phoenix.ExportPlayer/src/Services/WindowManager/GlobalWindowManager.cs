using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.ExportPlayer.ViewModels;
using Dranetia.Phoenix.ExportPlayer.Views;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Exceptions;

namespace Dranetia.Phoenix.ExportPlayer.Services.WindowManager
{
    /// <summary>
    /// Opens the player's main window and starts the video back end; tells the video layer each window's place in
    /// the z order (<see cref="IWindowManager"/>).
    /// </summary>
    internal class GlobalWindowManager : CommonGlobalWindowManager, IGlobalWindowManager, IWindowManager
    {
        private readonly IOrchestrator _orchestrator;
        private readonly Func<ExportPlayerViewModel> _createMainViewModel;

        public GlobalWindowManager(IModalDialogService modalDialogService, IOrchestrator orchestrator,
            Func<ExportPlayerViewModel> createMainViewModel)
            : base(modalDialogService)
        {
            _orchestrator = orchestrator;
            _createMainViewModel = createMainViewModel;
        }

        public async Task StartApplicationAsync()
        {
            // Made here, not handed in: the main view model's cells need this window manager.
            var window = new MainWindow { DataContext = _createMainViewModel() };
            Application.Current.MainWindow = window;
            window.Show();

            // The export player has no VNC access to give the decoder. Without its local decoder the player stays open
            // (this runs in App's async void OnStartup, where a throw would end it); its cells can't play then.
            try
            {
                await _orchestrator.StartAsync(null);
            }
            catch (DecoderException ex)
            {
                Log.WarnException("The local decoder could not be started", ex);
            }
        }

        /// <summary>The window's index among the application's windows, in the order they were opened.</summary>
        public int GetZIndex(Window window) => Application.Current.Windows.Cast<Window>().ToList().IndexOf(window);
    }
}
