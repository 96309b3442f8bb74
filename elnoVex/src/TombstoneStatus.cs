namespace elnoVex
{
    using System.Collections.Generic;

    /// <summary>A unit's status as <see cref="TombstoneInterface.getStatus"/> reports it.</summary>
    public class TombstoneStatus
    {
        public bool LockStatus;
        public string LockOwner;
        public string ConfigurationStatus;
        public int LayerCount;
        public int VideoStreamCount;
        public int AudioStreamCount;
        public int CPULoad;
        public bool DesktopConnected;
        public string ApiVersion;
        public string SysVersion;
        public List<uint> LayerHandleList;
        public List<uint> VideoHandleList;
        public List<uint> AudioHandleList;
    }

    /// <summary>The streams in the unit's synchronised playback group.</summary>
    public class TombstoneGroupStatus
    {
        public List<uint> GroupHandleList;
    }
}
