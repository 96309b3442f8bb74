/*
 * Holds the mutable window-management state (operation flags, the window map and the Prime view)
 * that the session, window and window-event components receive and read or change.
 */
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Prime;
using System.Collections.Generic;
using System.Windows;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    public class WindowManagerStateInfo
    {
        public bool SerenitySessionExpiredOperationInProgress { get; set; }
        public bool AppExiting { get; set; }
        public bool IsWindowClosing { get; set; }
        public bool UserLoginLogoutOperation { get; set; }

        /// <summary>
        /// The value orders windows: GetSortedWindows lists higher values first.
        /// </summary>
        public IDictionary<Window, int> Windows { get; } = new Dictionary<Window, int>();

        public PrimeView PrimeView { get; set; }
        /// <summary>
        /// Null when PrimeView is null or its DataContext is not a PrimeViewModel.
        /// </summary>
        public PrimeViewModel PrimeViewModel => PrimeView?.DataContext as PrimeViewModel;
        public bool IsSharedDisplayMode { get; set; }
        public ProgressDialog UpdateProgressDialog { get; set; }
    }
}
