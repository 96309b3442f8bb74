/*
 * Code-behind for the shared display exit dialog. The handler closes the window with DialogResult
 * true once the watched value turns false. Errors while converting or closing are logged at debug
 * level instead of thrown.
 */
using System;
using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.UI.Dialogs
{
    public partial class SharedDisplayExitDialog : HighVisibilityDialog
    {
        public SharedDisplayExitDialog()
        {
            InitializeComponent();
        }

        private void IsDialogOpenedPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // A null value converts to false, so it also closes the dialog.
                if (!Convert.ToBoolean(e.NewValue))
                {
                    DialogResult = true;
                    Close();
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }
    }
}
