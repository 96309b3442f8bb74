namespace Dranetia.Phoenix.PhoenixInputDevices.Interfaces
{
    /// <summary>
    /// What the input devices currently drive. The upper-case and short names are the same modes as the devices'
    /// code and the test window name them.
    /// </summary>
    public enum InputDeviceMode
    {
        NavigationMode,
        PtzMode,
        DigitalPtzMode,
        PlaybackMode,
        CellCallUpMode,
        CellCallUpPlusCellMode,
        DatePickerMode,
        DialogEnterMode,

        NAVIGATION = NavigationMode,
        Navigation = NavigationMode,
        PTZ = PtzMode,
        DIGITAL_PTZ = DigitalPtzMode,
        PLAYBACK = PlaybackMode,
        Playback = PlaybackMode,
        DATE_PICKER = DatePickerMode,
        DIALOG_ENTER = DialogEnterMode
    }

    /// <summary>Whether playback in the current mode is synchronised across cells.</summary>
    public enum InputDeviceModeInfo
    {
        NonSyncPlaybackMode,
        SyncPlaybackMode
    }
}
