using System;
using Dranetia.Phoenix.DataTypes.Enum;

namespace Dranetia.Phoenix.Common.Serialization
{
    /// <summary>What the workstation keeps between runs (WorkstationData.xml in CommonAppData).</summary>
    public class WorkstationData
    {
        /// <summary>When the user last logged off (UTC); unseen client-push events are those after it.</summary>
        public DateTime LastLogoff { get; set; }

        public bool SuppressPerformanceWarning { get; set; }

        /// <summary>The workstation's mode, also read by the communication service to start a shared display.</summary>
        public WorkstationModeOption WorkstationMode { get; set; }
    }
}
