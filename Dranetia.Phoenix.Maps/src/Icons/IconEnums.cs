namespace Dranetia.Phoenix.Maps.Icons
{
    /// <summary>
    /// What a map marker's icon shows; the first part of the icon key (<see cref="MarkerIconName"/>).
    /// </summary>
    public enum IconTargetType
    {
        Unknown,
        Fixed,
        Ptz,
        Immersive,
        DataSourceFixed,
        DataSourcePTZ,
        DataSourceMonocular,
        AlarmInput,
        DiscreteAlarmInput,
        UnsupervisedAlarmInput,
        FireAlarm,
        AudioInput,
        AudioOutput,
        Door,
        DoorWithReader,
        Gate,
        Drawing
    }

    /// <summary>
    /// The state a marker's icon shows; the second part of the icon key.
    /// </summary>
    public enum IconTargetState
    {
        Unknown,
        Online,
        Offline,
        Alert,
        Open,
        Closed,
        Locked,
        Unlocked,
        Forced,
        Propped,
        Faulted
    }

    /// <summary>
    /// Whether a marker's icon is drawn selected; the last part of the icon key.
    /// </summary>
    public enum IconSelectionState
    {
        Unselected,
        Selected
    }
}
