namespace Dranetia.Phoenix.DataTypes.Enum
{
    /// <summary>
    /// How this workstation runs: a normal operator workstation or a shared (wall) display. The other names are older callers' names for the same two modes.
    /// </summary>
    public enum WorkstationModeOption
    {
        NormalMode,
        SharedDisplayMode,
        Normal = NormalMode,
        Computer = NormalMode,
        SharedDisplay = SharedDisplayMode,
        sharedDisplay = SharedDisplayMode,
        Shared = SharedDisplayMode,
        VideoWall = SharedDisplayMode,
        Kiosk = SharedDisplayMode
    }
}
