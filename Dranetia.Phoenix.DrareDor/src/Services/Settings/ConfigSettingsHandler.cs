/*
 * Shared base for the per-category settings handlers. It snapshots one host's id and state from a
 * HostInfo at construction. It gives subclasses online checks by host type, value-to-string
 * conversion for incoming updates, an access downgrade for offline hosts and an error-response
 * builder. Subclasses implement GetSettings to build their setting tree and SetConfig to apply
 * updates back to the host.
 */
using Functional.Option;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;
using Draredor;
using static Draredor.ConfigSchema.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Services.Settings
{
    internal abstract class ConfigSettingsHandler : IConfigSettingsHandler
    {
        protected string HostId { get; set; } = null;
        protected string HostState { get; set; } = null;
        protected HostInfo HostInfo { get; set; }

        internal ConfigSettingsHandler(HostInfo hostInfo)
        {
            // A null hostInfo throws ArgumentNullException; a null HostDevice on it throws a
            // NullReferenceException when State is read two lines below.
            HostInfo = hostInfo ?? throw new ArgumentNullException("hostInfo");
            HostId = hostInfo.HostId;
            // HostState is copied once here, so GetAccessType reflects the device state at
            // construction time, not any later change.
            HostState = hostInfo.HostDevice.State;
        }

        protected bool IsOnlineDevice()
        {
            return IsHostTypeOnline(HostType.DriverDevice);
        }

        protected bool IsOnlineDataSource()
        {
            return IsHostTypeOnline(HostType.DataSource);
        }

        protected bool IsOnlineAlarmInput()
        {
            return IsHostTypeOnline(HostType.Alarm);
        }

        protected bool IsOnlineRelayOutput()
        {
            return IsHostTypeOnline(HostType.Relay);
        }

        protected bool IsOnlineAccessPoint()
        {
            return IsHostTypeOnline(HostType.AccessPoint);
        }

        protected bool IsOnlineAccessController()
        {
            return IsHostTypeOnline(HostType.AccessController);
        }

        protected bool IsHostTypeOnline(HostType maybe)
        {
            // True only when the host's type matches and it is also flagged online; an online host
            // of another type gives false.
            return (HostInfo.Type == maybe) && HostInfo.IsOnline;
        }

        protected string GetSettingValue(DeviceSettingValueModel config)
        {
            // DateTime values use the fixed "MM-dd-yyyy HH:mm" pattern, with a 24-hour clock and
            // no seconds; every other value uses its own ToString, so Value must not be null.
            string ret;

            // Custom formatting for DateTime objects
            if (config.Value is DateTime)
            {
                // https://msdn.microsoft.com/en-us/library/8kb3ddd4(v=vs.110).aspx
                ret = ((DateTime)config.Value).ToString("MM-dd-yyyy HH:mm");
            }
            else
            {
                ret = config.Value.ToString();
            }
            return ret;
        }

        abstract public Task<List<DeviceSettingModel>> GetSettings();

        abstract public Task<SetConfigResult> SetConfig(IList<DeviceSettingValueModel> configurations);

        protected Draredor.ConfigSchema.Types.AccessType GetAccessType(AccessType accessType)
        {
            // Any requested access becomes ReadOnly when the captured state equals "Offline"
            // exactly (case-sensitive); otherwise the requested access passes through unchanged.
            return HostState == "Offline" ? AccessType.ReadOnly : accessType;
        }

        protected Option<SetConfigResponse> SetInvalidResponse(string description, SetConfigError.Types.Status status = 0)
        {
            // Status defaults to the enum's zero value; the plain response is returned through
            // Option's implicit conversion from the value.
            return new SetConfigResponse
            {
                HostId = HostId,
                Error = new SetConfigError
                {
                    Description = description,
                    Status = status
                }
            };
        }
    }
}
