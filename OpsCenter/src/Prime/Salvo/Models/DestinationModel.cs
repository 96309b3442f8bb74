using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources.Custom;

namespace Dranetia.Phoenix.UI.Prime.Salvo.Models
{
    /// <summary>
    /// A destination (a workstation or monitor wall device, and optionally one of its monitors) that saved views
    /// are sent to, with the delivery progress of the last launch.
    /// </summary>
    public class DestinationModel : SeObservableObject
    {
        private DestinationStatus _status;

        public DestinationModel(ISerDevice device, SystemModel system)
        {
            Device = device;
            IsMonitorWall = device.DeviceType == Serenity.Interfaces.DeviceType.MonitorWall;
            SerDestination = new SerDestination
            {
                DestinationType = IsMonitorWall ? DestinationTypeEnum.MonitorWall : DestinationTypeEnum.Workstation,
                DestinationUuid = device.Id,
                SystemId = system?.SystemId
            };
        }

        public ISerDevice Device { get; }

        public string Name => Device.Name;

        public bool IsMonitorWall { get; }

        public ISerDestination SerDestination { get; }

        /// <summary>The id of the launch request the destination last answers to (empty when none).</summary>
        public Guid CurrentRequestId { get; set; }

        public DestinationStatus Status
        {
            get { return _status; }
            set { Set(ref _status, value); }
        }
    }
}
