/*
 * View model for a 500-wide progress dialog with an optional title and text. Close raises
 * CloseRequested so a subscriber can close the window. When nothing is subscribed, the null check
 * makes Close do nothing.
 */
using System;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Dialogs
{
    public class ProgressDialogViewModel : DialogViewModelBase
    {
        public ProgressDialogViewModel()
        {
            DialogWidth = 500.0;
        }

        public ProgressDialogViewModel(string dialogTitle, string dialogText)
        {
            DialogWidth = 500.0;
            DialogTitle = dialogTitle;
            DialogText = dialogText;
        }


        public event EventHandler CloseRequested;
        public void Close()
        {
            OnCloseRequested();
        }
        private void OnCloseRequested()
        {
            if (CloseRequested != null)
            {
                CloseRequested(this, EventArgs.Empty);
            }
        }
    }
}
