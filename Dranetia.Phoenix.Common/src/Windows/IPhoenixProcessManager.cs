namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>Runs the Phoenix client for a shared-display workstation and keeps it running.</summary>
    public interface IPhoenixProcessManager
    {
        /// <summary>True when the workstation is set up as a shared display.</summary>
        bool IsConfigSharedDisplayMode();

        /// <summary>Starts the client (if not already watched) and keeps it running; false when it can't start.</summary>
        bool StartProcess();

        bool IsProcessBeingMonitored();

        /// <summary>Stops watching the client and closes it.</summary>
        bool StopProcess();
    }
}
