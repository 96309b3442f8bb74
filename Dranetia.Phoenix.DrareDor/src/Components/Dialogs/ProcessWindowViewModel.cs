/*
 * Holds the content and layout of a process dialog. The caller passes already-localized title,
 * emphasized title and body text, optionally asks for a progress spinner, and later calls Close,
 * which raises CloseRequested for any subscribed listener. The width defaults to 500.
 */
using Dranetia.Phoenix.Common.Dialogs;
using System;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    public class ProcessWindowViewModel : DialogViewModelBase
    {
        #region Instance Variables

        private bool _isRequiredProgressSpinner;

        #endregion

        #region Constructors

        public ProcessWindowViewModel()
        {
            DialogWidth = 500;
        }

        public ProcessWindowViewModel(string dialogTitle, string dialogEmphasizedTitle, string dialogText, bool isRequiredProgressSpinner = false):base()
        {
            // not need to load localized string because we send the strings from where this is used.
            DialogWidth = 500;
            DialogTitle = dialogTitle;
            DialogEmphasizedTitle = dialogEmphasizedTitle;
            DialogText = dialogText;
            IsRequiredProgressSpinner = isRequiredProgressSpinner;
            if (IsRequiredProgressSpinner)
            {
                // Spinner dialogs are narrower: the 500 set above is overwritten with 350 only
                // when a spinner is requested.
                DialogWidth = 350;
            }
        }
        #endregion

        #region Properties
        public bool IsRequiredProgressSpinner
        {
            get
            {
               return this._isRequiredProgressSpinner;
            }

            set
            {
                // The equality check skips Set, and with it any change notification, when the
                // value is unchanged.
                if (this._isRequiredProgressSpinner != value)
                    Set(ref this._isRequiredProgressSpinner, value);
            }
        }

        #endregion

        #region Events

        public event EventHandler CloseRequested;

        #endregion

        #region Methods

        public void Close()
        {
            OnCloseRequested();
        }

        private void OnCloseRequested()
        {
            // The null-conditional invoke makes Close a no-op when nothing has subscribed.
            CloseRequested?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
