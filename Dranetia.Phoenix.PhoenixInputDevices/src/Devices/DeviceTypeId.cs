namespace Dranetia.Phoenix.PhoenixInputDevices.Devices
{
    /// <summary>The kinds of input device that tell the manager when they connect or disconnect.</summary>
    public enum DeviceTypeId
    {
        SPACEMOUSE,
        GSeriesKeyboard12,
        GSeriesKeyboard15
    }
}
