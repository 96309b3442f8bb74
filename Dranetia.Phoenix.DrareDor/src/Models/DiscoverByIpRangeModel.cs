using Dranetia.Phoenix.Common.Validation;
using Dranetia.Phoenix.Common.ViewModel;
using System;
using System.ComponentModel.DataAnnotations;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Defines the Ip Range for Discover Devices
    /// </summary>
    public sealed class DiscoverByIpRangeModel : SeObservableObject
    {
        private string _ipStartAddress;
        private string _ipEndAddress;
        /// <summary>
        /// The default port is 80, so validation passes without user input.
        /// </summary>
        private string _port = "80";
        private string _username;
        private string _password;
        private DriverSettingsModel _selectedDriver;

        /// <summary>
        /// Ip start address for discover by ip range
        /// </summary>
        [StringLength(50)]
        public string IpStartAddress
        {
            get => _ipStartAddress;
            set
            {
                // Addresses are trimmed on set, so stray whitespace never reaches validation or
                // discovery. Null stays null.
                Set(ref _ipStartAddress, value?.Trim());
            }
        }

        /// <summary>
        /// Ip end address for discover by ip range
        /// </summary>
        [StringLength(50)]
        public string IpEndAddress
        {
            get => _ipEndAddress;
            set
            {
                Set(ref _ipEndAddress, value?.Trim());
            }
        }

        /// <summary>
        /// Device port for ip range
        /// </summary>
        [StringLength(5)]
        [Required(AllowEmptyStrings = false, ErrorMessage = "Port is required")]
        [PortValidation]
        public string Port 
        { 
            get => _port;
            set
            {
                // A null value is ignored, so the port keeps its last value and can never become
                // null through this setter. An empty string is still accepted and is caught by the
                // Required attribute.
                if (value != null)
                {
                    // Trimming happens before the StringLength(5) and port checks, so " 8080 " is
                    // stored as "8080".
                    Set(nameof(Port), ref _port, value.Trim());
                }
            }
        }

        /// <summary>
        /// Defined username for the discover
        /// </summary>
        public string Username
        {
            get => _username;
            set
            {
                Set(ref _username, value);
            }
        }

        /// <summary>
        /// Defined password for the discover
        /// </summary>
        public string Password
        {
            get => _password;
            set
            {
                Set(ref _password, value);
            }
        }

        /// <summary>
        /// Selected driver settings model for the discover
        /// </summary>
        public DriverSettingsModel SelectedDriver
        {
            get => _selectedDriver;
            set 
            {
                Set(ref _selectedDriver, value);
            }
        }

        /// <summary>
        /// Create a clone of this ip range
        /// </summary>
        public DiscoverByIpRangeModel Clone()
        {
            // This is a shallow copy: the clone and the original share the same SelectedDriver
            // instance. The password is copied as plain text.
            var clone = new DiscoverByIpRangeModel
            {
                IpStartAddress = IpStartAddress,
                IpEndAddress = IpEndAddress,
                Port = Port,
                Username = Username,
                Password = Password,
                SelectedDriver = SelectedDriver
            };
            
            return clone;
        }
    }
}
