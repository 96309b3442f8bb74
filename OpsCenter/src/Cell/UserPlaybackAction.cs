namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// What the user is doing to a cell; a tab mode is told of each action before it runs
    /// (OnPerformingUserPlaybackAction) and may refuse it or pause its sequence.
    /// </summary>
    public enum UserPlaybackAction
    {
        ActivatingDigitalPtz,
        ActivatingPtz,
        AssigningCellDataSource,
        AssigningCellDataSourceViaBookmark,
        AssigningCellPlugin,
        CellCallupOpened,
        DisconnectingCell,
        EscapeButtonPressed,
        FastForward,
        FastReverse,
        FrameForward,
        FrameReverse,
        GoLive,
        JoiningSyncPlayback,
        LeavingSyncPlayback,
        LockingPtz,
        MaximizingCell,
        Pause,
        Play,
        PtzClickToCenter,
        PtzJoystickPanning,
        PtzPanning,
        PtzPreset,
        PtzZoomEnding,
        PtzZoomingIn,
        PtzZoomingOut,
        Seek,
        SkipBack,
        SkipForward,
        TogglingMaximizeCell,
        TogglingSyncPlayback,
        UnlockingPtz
    }
}
