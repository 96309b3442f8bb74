/*
 * Code-behind for the login dialog. Each time its content renders, the window width is set from
 * the stored view-state width. On the first render it logs a warning when neither this window nor
 * the application's main window is in the foreground.
 */
using System;
using System.Diagnostics;
using System.Windows;

using Dranetia.Phoenix.Common.Behaviors;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Login
{
    public partial class LoginWindow : DialogWindow
    {
        private const double LOGIN_WIDTH = 385D;

        /// <summary>
        /// Limits the foreground check to the first render of this window instance.
        /// </summary>
        private bool _firstShow = true;

        /// <summary>
        /// The width AdjustWidth applies; it starts at the login width.
        /// </summary>
        private double _viewStateWidth = LOGIN_WIDTH;

        public LoginWindow()
        {
            InitializeComponent();
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            this.AdjustWidth();

            if (_firstShow)
            {
                _firstShow = false;
                LogForegroundWindowIssue();
            }
        }

        private void LogForegroundWindowIssue()
        {
            // Logs only when focus is on a window other than both this one and the main window,
            // and includes that window's title.
            if (!WindowExtensions.IsForegroundWindow(this))
            {
                var foregroundWindow = Win32.GetForegroundWindow();
                var mainWindow = Application.Current.MainWindow.Hwnd();

                if (foregroundWindow != mainWindow)
                {
                    var foregroundWindowTitle = WindowExtensions.GetForegroundWindowTitle();

                    Log.Warn(string.Format("\"{0}\" is the foreground window.", foregroundWindowTitle ));
                }
            }
        }

        [Conditional("DEBUG")]
        private void ShowInTaskbarInDebugMode()
        {
            this.ShowInTaskbar = true;
        }

        private void AdjustWidth()
        {
            this.Width = this._viewStateWidth;
        }

        private void ViewStatePropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is LoginViewState)
            {
                var viewState = (LoginViewState)e.NewValue;

                double width = LOGIN_WIDTH;

                // The width is reassigned only when it differs from the stored one, avoiding
                // redundant Width changes.
                if (this._viewStateWidth != width)
                {
                    this._viewStateWidth = width;
                    this.AdjustWidth();
                }
            }
        }
    }
}
