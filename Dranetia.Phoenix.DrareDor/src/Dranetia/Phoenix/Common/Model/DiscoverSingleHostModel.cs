/*
 * Form model for discovering one host by address, port, credentials and driver. The port starts as
 * "80". Attributes validate Host and Port, and trimmed input is stored. ValidateObject reports the
 * form invalid until Host has been changed at least once, so an untouched form never counts as
 * valid.
 */
using Dranetia.Phoenix.Common.Validation;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using System.ComponentModel.DataAnnotations;

namespace Dranetia.Phoenix.Common.Model
{
    public sealed class DiscoverSingleHostModel : SeObservableObject
    {
        private string _host;
        private string _port = "80";
        private string _username;
        private string _password;
        private DriverSettingsModel _selectedDriver;

        // Indicates the form has not yet been interacted with
        private bool _freshForm = true;

        public override bool ValidateObject()
        {
            // Changing only Port or the credentials leaves _freshForm true, so this returns false
            // whatever the attributes say.
            return !_freshForm && base.ValidateObject();
        }

        [StringLength(50)]
        [ServerAddressFormat(ErrorMessage = "Invalid host address")]
        public string Host
        {
            get => _host;
            set
            {
                // Trimmed before Set, so "  host" and "host" compare equal. The form stops being
                // fresh only when the stored value actually changes.
                if (Set(nameof(Host), ref _host, value.Trim()))
                {
                    _freshForm = false;
                }
            }
        }

        /// <summary>
        /// Five characters is enough for the largest port, 65535.
        /// </summary>
        [StringLength(5)]
        [Required(AllowEmptyStrings = false, ErrorMessage = "Port is required")]
        [PortValidation]
        public string Port
        {
            get => _port;
            set
            {
                // A null assignment is ignored, and the previous port stays.
                if (value != null)
                {
                    Set(nameof(Port), ref _port, value.Trim());
                }
            }
        }

        public string Username { get => _username; set => Set(ref _username, value); }
        public string Password { get => _password; set => Set(ref _password, value); }
        public DriverSettingsModel SelectedDriver { get => _selectedDriver; set => Set(ref _selectedDriver, value); }
    }
}
