using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>
    /// The shared window service: creates windows with their view models, shows the product's confirmation and error
    /// dialogs and the system's file and folder dialogs, all modally through the <see cref="IModalDialogService"/>.
    /// </summary>
    public class CommonGlobalWindowManager : ICommonGlobalWindowManager
    {
        protected readonly IModalDialogService _modalDialogService;

        public CommonGlobalWindowManager(IModalDialogService modalDialogService)
        {
            _modalDialogService = modalDialogService;
        }

        public bool? ShowConfirmationDialog(ConfirmationDialogViewModel viewModel)
        {
            var dialog = new ConfirmationDialog(viewModel);
            _modalDialogService.ShowModalDialog(dialog);
            return viewModel.DialogResult;
        }

        public void ShowErrorDialog(ErrorDialogViewModel viewModel)
        {
            _modalDialogService.ShowModalDialog(new ErrorDialog(viewModel));
        }

        public T ShowWindow<T>(string windowPositionSettingKey = null, CommonViewModelBase viewModel = null,
            ApplicationSettingsBase appSettings = null, Window owner = null) where T : Window
        {
            var window = CreateWindow<T>(viewModel, owner);
            if (windowPositionSettingKey != null && appSettings != null)
            {
                RestorePosition(window, windowPositionSettingKey, appSettings);
                window.Closed += (s, e) => SavePosition(window, windowPositionSettingKey, appSettings);
            }
            window.Show();
            return window;
        }

        public T CreateWindow<T>(CommonViewModelBase viewModel = null, Window owner = null) where T : Window
        {
            var window = Activator.CreateInstance<T>();
            if (viewModel != null)
            {
                window.DataContext = viewModel;
            }
            if (owner != null)
            {
                window.Owner = owner;
            }
            return window;
        }

        public bool? ShowDialog(Window window)
        {
            return _modalDialogService.ShowModalDialog(window);
        }

        public bool? ShowDialog<T>(CommonViewModelBase viewModel = null, Window owner = null, WindowStartupLocation? startupLocation = null)
            where T : Window
        {
            var window = CreateWindow<T>(viewModel, owner);
            if (startupLocation.HasValue)
            {
                window.WindowStartupLocation = startupLocation.Value;
            }
            return ShowDialog(window);
        }

        public void CloseWindow(Window window)
        {
            window?.Close();
        }

        public string ShowOpenFileDialog(string title, string defaultExt, string filter, string defaultPath = null)
        {
            var dialog = CreateOpenFileDialog(title, defaultExt, filter, defaultPath, false);
            return _modalDialogService.ShowModalDialog(dialog) == true ? dialog.FileName : null;
        }

        public IEnumerable<string> ShowOpenFilesDialog(string title, string defaultExt, string filter, string defaultPath = null)
        {
            var dialog = CreateOpenFileDialog(title, defaultExt, filter, defaultPath, true);
            return _modalDialogService.ShowModalDialog(dialog) == true ? dialog.FileNames : Enumerable.Empty<string>();
        }

        public string ShowSelectFolderDialog(string defaultPath = null)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (!string.IsNullOrEmpty(defaultPath))
                {
                    dialog.SelectedPath = defaultPath;
                }
                return _modalDialogService.ShowModalDialog(dialog) == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : null;
            }
        }

        /// <summary>
        /// Moves and sizes the window; a null value keeps that coordinate or dimension as it is.
        /// </summary>
        public static void MoveAndResizeWindow(Window window, double? left, double? top, double? width = null, double? height = null)
        {
            if (left.HasValue)
            {
                window.Left = left.Value;
            }
            if (top.HasValue)
            {
                window.Top = top.Value;
            }
            if (width.HasValue)
            {
                window.Width = width.Value;
            }
            if (height.HasValue)
            {
                window.Height = height.Value;
            }
        }

        private static Microsoft.Win32.OpenFileDialog CreateOpenFileDialog(string title, string defaultExt, string filter, string defaultPath, bool multiselect)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                Title = title,
                DefaultExt = defaultExt,
                Filter = filter,
                CheckFileExists = true,
                Multiselect = multiselect
            };
            if (!string.IsNullOrEmpty(defaultPath))
            {
                dialog.InitialDirectory = defaultPath;
            }
            return dialog;
        }

        /// <summary>
        /// The setting holds the window's bounds as "left,top,width,height" (invariant culture).
        /// </summary>
        private static void RestorePosition(Window window, string key, ApplicationSettingsBase settings)
        {
            try
            {
                var value = settings[key] as string;
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                var bounds = Rect.Parse(value);
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Left = bounds.Left;
                window.Top = bounds.Top;
                if (window.SizeToContent == SizeToContent.Manual)
                {
                    window.Width = bounds.Width;
                    window.Height = bounds.Height;
                }
            }
            catch (Exception ex) when (ex is SettingsPropertyNotFoundException || ex is FormatException || ex is InvalidOperationException)
            {
                // No such setting or no valid bounds in it: the window keeps its default place.
            }
        }

        private static void SavePosition(Window window, string key, ApplicationSettingsBase settings)
        {
            try
            {
                settings[key] = window.RestoreBounds.ToString(CultureInfo.InvariantCulture);
                settings.Save();
            }
            catch (SettingsPropertyNotFoundException)
            {
            }
        }
    }
}
