using System.Windows;

namespace Dranetia.Phoenix.Common.Services.ModalDialog
{
    /// <summary>
    /// Shows windows and the system's file and folder dialogs modally, owned by the application's active window.
    /// </summary>
    public interface IModalDialogService
    {
        /// <summary>
        /// True while a dialog shown by this service is open.
        /// </summary>
        bool IsModalDialogOpen { get; }

        bool? ShowModalDialog(Window window);

        bool? ShowModalDialog(Microsoft.Win32.CommonDialog dialog);

        System.Windows.Forms.DialogResult ShowModalDialog(System.Windows.Forms.CommonDialog dialog);

        /// <summary>
        /// Creates a window of the given type with the view model as its data context and shows it modally.
        /// </summary>
        bool? ShowModalDialog<TWindow>(object viewModel = null, Window owner = null) where TWindow : Window, new();
    }
}
