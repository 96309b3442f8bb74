/*
 * Holds the state for a prompt asking for a user name and password for a named system. The OK
 * command receives the password box and the window as an object array. It copies the password out
 * and sets DialogResult to true only when both fields are filled, and it closes the window in
 * every case. The window then reads DialogResult back while it closes.
 */
using System.ComponentModel.DataAnnotations;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    public class UserCredentialsWindowViewModel : SeViewModelBase
    {
        private string _title;

        /// <summary>
        /// Required with AllowEmptyStrings false rejects null, empty and whitespace-only names;
        /// StringLength rejects names longer than 64 characters.
        /// </summary>
        [StringLength(64)]
        [Required(AllowEmptyStrings = false, ErrorMessage = "Username is required")]
        public string Username
        {
            get { return _username; }
            set
            {
                Set(ref _username, value, true);
            }
        }
       
        /// <summary>
        /// Filled only by a successful OK; otherwise it stays null.
        /// </summary>
        public string Password { get; private set; }
        
        public string Title
        {
            get { return _title; }
            private set
            {
                _title = value;
                NotifyPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Starts false, so closing without a successful OK reports false to the window.
        /// </summary>
        public bool? DialogResult { get; set; } = false;

        public RelayCommand<object> OkCommand { get; private set; }

        private bool _saveCredentials;
        public bool SaveCredentials
        {
            get { return _saveCredentials; }
            set 
            { 
                _saveCredentials = value;
                NotifyPropertyChanged("SaveCredentials");
            }
        }

        private bool _showSaveCredentials = true;
        public bool ShowSaveCredentials
        {
            get { return _showSaveCredentials; }
            set
            {
                _showSaveCredentials = value;
                NotifyPropertyChanged("ShowSaveCredentials");
            }
        }


        public UserCredentialsWindowViewModel(string systemName)
        {
            OkCommand = new RelayCommand<object>(ExecuteOkCommand, CanExecuteOk);
            Title = string.Format(PhoenixStrings.UserCredentialsTitle, systemName);
            SaveCredentials = true;
        }

        private bool CanExecuteOk(object parameters)
        {
            if (HasErrors)
            {
                return false;
            }
            return true;
        }

        private void ExecuteOkCommand(object parameters)
        {
            // Expects an object array with the masked-text source at index 0 and the closeable at
            // index 1. Any other shape throws on these casts.
            var bindings = (object[])parameters;
            var masked = (IHaveMaskedText)bindings[0];
            var closeable = (ICloseable)bindings[1];

            // If either field is empty, the window still closes, but Password stays unset and
            // DialogResult keeps its starting false, the same result as a cancel.
            if (!string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(masked?.MaskedText))
            {
                Password = masked.MaskedText;
                DialogResult = true;
            }

            if (closeable != null)
            {
                closeable.Close();
            }
        }

        private string _username = string.Empty;

    }
}
