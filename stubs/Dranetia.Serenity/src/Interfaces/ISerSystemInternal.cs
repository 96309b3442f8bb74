// Stand-in for the video server's client SDK (Dranetia.Serenity): the system as the SDK's own repositories reach it
// (the monitors repository creates monitors through it).
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Enums;

    public interface ISerSystemInternal
    {
        /// <summary>The monitors of the system, of every device.</summary>
        IList<ISerMonitor> Monitors { get; }

        /// <summary>Adds a monitor to the device; a number another monitor of the system has is refused (NonUniqueSerPropertyException).</summary>
        ISerMonitor AddMonitor(string deviceId, int? number, string name, CellLayout layout);
    }
}
