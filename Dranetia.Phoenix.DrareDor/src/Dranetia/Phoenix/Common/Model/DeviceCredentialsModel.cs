/*
 * Observable model for a device's name, ID, username and driver settings. Each setter raises
 * change notification through Set. Only Username is checked against validation on every
 * assignment.
 */
using Dranetia.Phoenix.Common.Validation;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using System.ComponentModel.DataAnnotations;

namespace Dranetia.Phoenix.Common.Model
{
    public class DeviceCredentialsModel : SeObservableObject
    {
        private string _deviceId;
        private string _name;
        private string _username;
        private DriverSettingsModel _driver;

        public string Name { get => _name; set => Set(ref _name, value); }
        public string DeviceID { get => _deviceId; set => Set(ref _deviceId, value); }

        public string Username
        {
            get => _username;
            set
            {
                Set(ref _username, value);
                // Runs after Set on every assignment, even when the value didn't change.
                ValidateProperty(() => Username, value);
            }
        }

        public DriverSettingsModel Driver { get => _driver; set => Set(ref _driver, value); }
    }
}
