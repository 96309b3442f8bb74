using System.Collections.Generic;
using System.Configuration;
using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>
    /// Creates and shows the windows and dialogs that every application of the product shares.
    /// </summary>
    public interface ICommonGlobalWindowManager
    {
        /// <summary>
        /// Shows the confirmation dialog modally; true when a button other than the cancel button closed it, null when
        /// it was closed without a button.
        /// </summary>
        bool? ShowConfirmationDialog(ConfirmationDialogViewModel viewModel);

        void ShowErrorDialog(ErrorDialogViewModel viewModel);

        /// <summary>
        /// Creates and shows (not modally) a window of the given type. With a setting key and settings, the window's
        /// position is restored from that setting and saved to it when the window closes.
        /// </summary>
        T ShowWindow<T>(string windowPositionSettingKey = null, CommonViewModelBase viewModel = null,
            ApplicationSettingsBase appSettings = null, Window owner = null) where T : Window;

        /// <summary>
        /// Creates a window of the given type with the view model as its data context, without showing it.
        /// </summary>
        T CreateWindow<T>(CommonViewModelBase viewModel = null, Window owner = null) where T : Window;

        bool? ShowDialog(Window window);

        bool? ShowDialog<T>(CommonViewModelBase viewModel = null, Window owner = null, WindowStartupLocation? startupLocation = null)
            where T : Window;

        void CloseWindow(Window window);

        /// <summary>
        /// The chosen file, or null when the dialog was cancelled.
        /// </summary>
        string ShowOpenFileDialog(string title, string defaultExt, string filter, string defaultPath = null);

        /// <summary>
        /// The chosen files, empty when the dialog was cancelled.
        /// </summary>
        IEnumerable<string> ShowOpenFilesDialog(string title, string defaultExt, string filter, string defaultPath = null);

        /// <summary>
        /// The chosen folder, or null when the dialog was cancelled.
        /// </summary>
        string ShowSelectFolderDialog(string defaultPath = null);
    }
}
