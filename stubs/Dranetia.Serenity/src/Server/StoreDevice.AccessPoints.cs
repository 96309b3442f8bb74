// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the access points and alarm inputs of a
// device.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Phoenix.Common.Model;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public partial class StoreDevice
    {
        /// <summary>Gives the device an access point, closed and locked.</summary>
        public ISerAccessPoint AddAccessPoint(string name, AccessPointType type)
        {
            var accessPoint = new StoreAccessPoint(this) { Name = name, AccessType = type };
            EmbeddedAccessPoints.Add(accessPoint);
            return accessPoint;
        }

        /// <summary>Gives the device an alarm input, normal.</summary>
        public ISerAlarmInput AddAlarmInput(string name, AlarmInputType type)
        {
            var alarmInput = new StoreAlarmInput(this) { Name = name, AlarmType = type };
            EmbeddedAlarmInputs.Add(alarmInput);
            return alarmInput;
        }

        public Task<IList<ISerAccessPoint>> GetAccessPointsAsync() =>
            Task.FromResult<IList<ISerAccessPoint>>(EmbeddedAccessPoints.Select(a => a.HandedTo(Holder)).ToList());

        public Task<ISerAlarmInputs> GetSerAlarmInputsAsync() =>
            Task.FromResult<ISerAlarmInputs>(new StoreAlarmInputs { Alarms = EmbeddedAlarmInputs.ToList() });
    }
}
