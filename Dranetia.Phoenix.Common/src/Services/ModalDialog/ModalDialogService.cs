using System.Linq;
using System.Windows;
using System.Windows.Interop;

namespace Dranetia.Phoenix.Common.Services.ModalDialog
{
    /// <summary>
    /// Shows dialogs modally over the application's active window, so that a dialog never opens behind the window that
    /// asked for it.
    /// </summary>
    public class ModalDialogService : IModalDialogService
    {
        private int _openDialogs;

        public bool IsModalDialogOpen => _openDialogs > 0;

        public bool? ShowModalDialog(Window window)
        {
            if (window.Owner == null)
            {
                var owner = GetActiveWindow(window);
                if (owner != null)
                {
                    window.Owner = owner;
                }
            }
            _openDialogs++;
            try
            {
                return window.ShowDialog();
            }
            finally
            {
                _openDialogs--;
            }
        }

        public bool? ShowModalDialog(Microsoft.Win32.CommonDialog dialog)
        {
            var owner = GetActiveWindow(null);
            _openDialogs++;
            try
            {
                return owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
            }
            finally
            {
                _openDialogs--;
            }
        }

        public System.Windows.Forms.DialogResult ShowModalDialog(System.Windows.Forms.CommonDialog dialog)
        {
            var owner = GetActiveWindow(null);
            _openDialogs++;
            try
            {
                if (owner == null)
                {
                    return dialog.ShowDialog();
                }
                var handle = new WindowInteropHelper(owner).Handle;
                return dialog.ShowDialog(new Win32Window(handle));
            }
            finally
            {
                _openDialogs--;
            }
        }

        public bool? ShowModalDialog<TWindow>(object viewModel = null, Window owner = null) where TWindow : Window, new()
        {
            var window = new TWindow();
            if (viewModel != null)
            {
                window.DataContext = viewModel;
            }
            if (owner != null)
            {
                window.Owner = owner;
            }
            return ShowModalDialog(window);
        }

        /// <summary>
        /// The active window of the application, else its main window, if it is shown and is not the dialog itself.
        /// </summary>
        private static Window GetActiveWindow(Window dialog)
        {
            var application = Application.Current;
            if (application == null)
            {
                return null;
            }
            var owner = application.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && w != dialog)
                        ?? application.MainWindow;
            return owner != null && owner != dialog && owner.IsVisible ? owner : null;
        }

        private sealed class Win32Window : System.Windows.Forms.IWin32Window
        {
            public Win32Window(System.IntPtr handle)
            {
                Handle = handle;
            }

            public System.IntPtr Handle { get; }
        }
    }
}
