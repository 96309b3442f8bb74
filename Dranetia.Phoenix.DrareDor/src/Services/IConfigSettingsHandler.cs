using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// SUCESS is spelled as shown; renaming a member breaks every caller that uses it by name.
    /// </summary>
    public enum PasswordChangeResultType
    {
        SUCESS,
        FAILED,
        ALREADY_EXISTS
    }
}

namespace Dranetia.Phoenix.DrareDor.Services.Settings
{
    /// <summary>
    /// Values to determine with type host/device the settings will be retrived
    /// </summary>
    internal enum HostType
    {
        DriverDevice,
        DataSource,
        AccessPoint,
        Alarm,
        Relay,
        AccessController,
        Unknown
    }

    /// <summary>
    /// Enumeration of the setting structure and the order for which the settings are displayed in the UI
    /// </summary>
    internal enum SettingType
    {
        Stream,
        Camera,
        User,
        Software,
        Time,
        Maintenance,
        Backup,
        Alarm,
        Relay,
        Accesspoint
    }


    /// <summary>
    /// Reads the settings of one host and writes changed values back; SetConfig returns a result
    /// object, not an exception, for the write outcome.
    /// </summary>
    public interface IConfigSettingsHandler
    {
        Task<List<DeviceSettingModel>> GetSettings();

        Task<SetConfigResult> SetConfig(IList<DeviceSettingValueModel> configurations);
    }
}
