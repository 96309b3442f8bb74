using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using CustomBundleUI.Dialogs;
using CustomBundleUI.Properties;

namespace CustomBundleUI
{
    /// <summary>
    /// The dialogs and the UI thread of the main window, for the view models. The window is taken
    /// lazily because its pages need this service first.
    /// </summary>
    [Export(typeof(IUIInteractionService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class UIInteractionService : IUIInteractionService
    {
        private readonly Lazy<MainWindow> _window;

        [ImportingConstructor]
        public UIInteractionService(Lazy<MainWindow> window)
        {
            _window = window;
        }

        private Window Window { get { return _window.Value; } }

        public void ShowEulaDialog()
        {
            RunOnUIThreadSync(() => MessageBox.Show(Window, Resources.strLicenseAgreement, Resources.strEulaScreenHeading));
        }

        /// <summary>
        /// Asks before leaving; a confirmed exit closes the wizard.
        /// </summary>
        public void ShowExitDialog()
        {
            if (Confirm(Resources.strMessageDialogExitTitleText, Resources.strMessageDialogExitText))
            {
                CloseUIAndExit();
            }
        }

        public void ShowErrorDialog(string message)
        {
            RunOnUIThreadSync(() => MessageBox.Show(Window, message, Resources.srcErrorText, MessageBoxButton.OK, MessageBoxImage.Error));
        }

        public Task<bool> ShowConfirmationDialog(string header, string message)
        {
            return Task.FromResult(Confirm(header, message));
        }

        /// <summary>
        /// Cancelling the folder dialog keeps the path it started from.
        /// </summary>
        public string OpenFileBrowseDialog(string description, string initalPath)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = description, SelectedPath = initalPath })
            {
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : initalPath;
            }
        }

        public void RunOnUIThreadAsync(Action body)
        {
            Window.Dispatcher.BeginInvoke(body);
        }

        public void RunOnUIThreadSync(Action body)
        {
            Window.Dispatcher.Invoke(body);
        }

        public void CloseUIAndExit()
        {
            RunOnUIThreadSync(Window.Close);
        }

        public IntPtr GetMainWindowHandle()
        {
            IntPtr handle = IntPtr.Zero;
            RunOnUIThreadSync(() => handle = new WindowInteropHelper(Window).Handle);
            return handle;
        }

        private bool Confirm(string header, string message)
        {
            var proceed = false;
            RunOnUIThreadSync(() =>
            {
                var dialog = new ConfirmToProceedDialog { Owner = Window, Title = header, HeaderText = header, MessageText = message };
                dialog.ShowDialog();
                proceed = dialog.Proceed;
            });
            return proceed;
        }
    }
}
