/*
 * Backs the add-generic-device form: a name, an optional username and password, and one or more
 * URI entries. FinishCommand stays disabled while the form is fresh, that is until Name first
 * changes. After that it stays disabled while the view model has errors or any URI entry is null,
 * invalid or empty. Finish parses the entries into a set of Uri objects and rejects them unless
 * all share one host and port. Otherwise it stores a one-device AddGenericDeviceMessage in Result
 * and sets the window's DialogResult to true.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Encryption;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Validation;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Security;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// Subview Model for the Add Generic Device Window
    /// </summary>
    public class CreateGenericDeviceWindowViewModel : CommonViewModelBase
    {
        private string _name;
        private bool _freshForm;
        private string _username;
        private bool _setCredsSelected;
        private string _finalErrorText;

        public CreateGenericDeviceWindowViewModel()
        {
            // True at start and cleared only by MarkFormNotFresh, which runs on the first change
            // of Name that Set reports.
            _freshForm = true;
            _setCredsSelected = false;
            // The literal "Username" acts as a placeholder; Finish turns it, like an empty value,
            // into a null username.
            _username = "Username";
            Uris = new ObservableCollection<UriModel>();
            // The form starts with one empty URI entry, and DeleteUri never removes the last one.
            Uris.Add(new UriModel());
            AddUriCommand = new RelayCommand(AddUri);
            DeleteUriCommand = new RelayCommand<UriModel>(DeleteUri);
            FinishCommand = new RelayCommand<ICloseable>(Finish, CanFinish);

            Password = null;
        }

        public ObservableCollection<UriModel> Uris { get; private set; }

        public bool SetCredentialsSelected
        {
            get { return _setCredsSelected; }
            set { Set(ref _setCredsSelected, value); }
        }

        [StringLength(64, ErrorMessage = "Name cannot be larger than 64 characters")]
        [Required(AllowEmptyStrings = false, ErrorMessage = "Must define a device name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Validation runs on every assignment before Set, even if the value is unchanged;
                // only a change reported by Set ends the fresh state.
                ValidateProperty(nameof(Name), value);
                if (Set(ref _name, value))
                {
                    MarkFormNotFresh();
                }
            }
        }
        
        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                Set(ref _username, value);
            }
        }

        public string FinalErrorText
        {
            get
            {
                return _finalErrorText;
            }
            set
            {
                Set(ref _finalErrorText, value);
            }
        }

        public SecureString Password { get; set; }
        public AddGenericDeviceMessage Result { get; private set; }
        public ICommand AddUriCommand { get; private set; }
        public ICommand DeleteUriCommand { get; private set; }
        public ICommand FinishCommand { get; private set; }

        public void AddUri()
        {
            Uris.Add(new UriModel());
        }

        public void DeleteUri(UriModel uri)
        {
            // Keeps at least one entry: with a single URI left the call does nothing.
            if (Uris.Count > 1)
            {
                Uris.Remove(uri);
            }
        }

        private bool CanFinish(ICloseable arg)
        {
            if (_freshForm)
            {
                return false;
            }
            else
            {
                // HasErrors here is this view model's own state, such as Name; each URI entry's
                // HasErrors is checked separately below.
                if(HasErrors)
                {
                    return false;
                }
                else
                {
                    return !Uris.Any(u =>
                    {
                        return u == null || u.HasErrors || String.IsNullOrEmpty(u.Uri);
                    });
                }
            }
        }

        private void Finish(ICloseable window)
        {
            // The HashSet drops entries that parse to equal Uri values, so a URI typed twice
            // appears once in the device.
            HashSet<Uri> uris = new HashSet<Uri>(Uris.Select(u => new Uri(u.Uri)));

            if (!ValidateUris(uris))
            {
                FinalErrorText = PhoenixStrings.GenericDeviceDialogDifferentHostErrorText;
            }
            else
            {
                // The result always holds exactly one device; a placeholder or empty username
                // becomes null, and the password is either encrypted or null.
                Result = new AddGenericDeviceMessage(new List<GenericDevice>() {
                    new GenericDevice()
                    {
                        Name = Name,
                        Username = Username.Equals("Username") || String.IsNullOrEmpty(Username) ? null : Username,
                        EncryptedPassword = GetPassword(),
                        Uris = uris
                    }
                });
                
                if (window != null)
                {
                    // With no window passed, Result is still stored but no DialogResult is set.
                    window.DialogResult = true;
                }
            }
        }

        private bool CanCreateGenericDevice(ICloseable arg)
        {
            return true;
        }

        private void MarkFormNotFresh()
        {
            if (_freshForm)
            {
                _freshForm = false;

                //Doing this to force the Uri property Validate method
                foreach (UriModel u in Uris)
                {
                    // Only null or empty entries are touched; filled-in URIs keep their text, and
                    // the loop runs just once because _freshForm is then false.
                    if (String.IsNullOrEmpty(u.Uri))
                    {
                        u.Uri = String.Empty;
                    }
                }
            }
        }
        
        /// <summary>
        /// Will return null if none of the devices require the username/password to be provided
        /// </summary>
        private string GetPassword()
        {
            // NetworkCredential turns the SecureString into a plain string so it can be encrypted;
            // if no password was entered the result is null.
            string password = Password != null ? new NetworkCredential(String.Empty, this.Password).Password : null;

            if(password == null)
            {
                return null;
            }

            return SymmetricEncryption.Encrypt(password, SymmetricEncryption.EncryptionType.RijndaelRm);
        }

        private bool ValidateUris(HashSet<Uri> uris)
        {
            // Validate all URIs are identical in host and port
            string uriHost = null;
            int uriPort = -1;
            foreach (Uri u in uris)
            {
                if (uriHost == null)
                {
                    uriHost = u.Host;
                    uriPort = u.Port;
                }
                else
                {
                    if (uriHost != u.Host || uriPort != u.Port)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
