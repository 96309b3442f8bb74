using Dranetia.Phoenix.Common.Validation;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using System.ComponentModel.DataAnnotations;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>
    /// Bindable host entry for a discovery request. The validation attributes on Host and Port run
    /// against the trimmed text that the setters store.
    /// </summary>
    public class DiscoveryRequestHostModel : SeObservableObject
    {
        private string _username;
        private string _password;
        private DriverSettingsModel _selectedDriver;

        /// <summary>
        /// Gets or sets the host.
        /// </summary>
        /// <value>
        /// The host.
        /// </value>
        [StringLength(50)]
        [Required(AllowEmptyStrings = false, ErrorMessage = "IP address or hostname is required")]
        [ServerAddressFormat]
        public string Host
        {
            get
            {
                return _host;
            }
            set
            {
                // A null assignment is ignored, so Host keeps its previous value instead of
                // becoming null. Other values are trimmed first, so "  cam01 " is stored,
                // validated and compared as "cam01".
                if (value != null)
                {
                    Set(() => Host, ref _host, value.Trim());
                }
            }
        }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>
        /// The port.
        /// </value>
        [StringLength(5)]
        [Required(AllowEmptyStrings = false, ErrorMessage = "Port is required")]
        [PortValidation]
        public string Port
        {
            get
            {
                return _port;
            }
            set
            {
                // Same rule as Host: a null value leaves Port unchanged, and anything else is
                // stored trimmed. StringLength(5) therefore counts only the digits, so " 8080 "
                // passes as "8080".
                if (value != null)
                {
                    Set(() => Port, ref _port, value.Trim());
                }
            }
        }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>
        /// The username.
        /// </value>
        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                // Unlike Host and Port, the credentials are stored as given: not trimmed, and null
                // is accepted.
                Set(() => Username, ref _username, value);
            }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                Set(() => Password, ref _password, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected driver.
        /// </summary>
        /// <value>
        /// The selected driver.
        /// </value>
        public DriverSettingsModel SelectedDriver
        {
            get
            {
                return _selectedDriver;
            }
            set
            {
                Set(() => SelectedDriver, ref _selectedDriver, value);
            }
        }

        /// <summary>
        /// Port starts as "80" and Host as an empty string, so neither getter returns null unless a
        /// binding bypasses the setters.
        /// </summary>
        private  string _port = "80";
        private  string _host = "";
    }
}
