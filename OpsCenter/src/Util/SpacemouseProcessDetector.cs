/*
 * Warns the user with a modal error dialog when either of two listed device-software processes is
 * running. Process names are checked in list order, and the first one found shows the dialog and
 * ends the search, so each call shows at most one dialog.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.UI.Util
{
    public class SpacemouseProcessDetector
    {
        /// <summary>
        /// The last dialog and its view model are kept in these fields, and each warning replaces
        /// them with new instances.
        /// </summary>
        private ErrorDialogViewModel _3DConnexionError;
        private ErrorDialog _3DConnexionErrorDlg;

        /// <summary>
        /// Names are matched by GetProcessesByName, so they are given without the .exe extension.
        /// </summary>
        private static readonly List<string> PROCESS_NAMES = new List<string>
        {
            "3DxService",
            "3dxsrvlauncher"
        };

        private readonly IDispatcher _dispatcher;

        public SpacemouseProcessDetector(IDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public void WarnIfSpaceMouseSoftwareIsRunning()
        {
            foreach (var processName in PROCESS_NAMES)
            {
                if (ShowErrorIfProcessExists(processName))
                {
                    //If someone finds multiple processes running, they get one error, then they can restart OPSC after making required changes.
                    return;
                }
            }
        }

        private bool ShowErrorIfProcessExists(string processName)
        {
            var processes = Process.GetProcessesByName(processName);
            if (processes.Length > 0)
            {
                Show3DConnexionError();
                return true;
            }

            return false;
        }

        private void Show3DConnexionError()
        {
            // The dialog is built and shown through the dispatcher because WPF windows must be
            // created on the UI thread; ShowDialog then blocks inside that dispatched action until
            // the user closes it.
            _dispatcher.Dispatch(() =>
            {
                _3DConnexionError = new ErrorDialogViewModel(
                    PhoenixStrings.SpaceMouseSoftwareWarningTitle,
                    PhoenixStrings.SpaceMouseSoftwareWarningText,
                    PhoenixStrings.SpaceMouseSoftwareErrorText,
                    512);
                _3DConnexionErrorDlg = new ErrorDialog(_3DConnexionError)
                {
                    Topmost = true,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen
                };
                _3DConnexionErrorDlg.ShowDialog();
            });
        }
    }
}
