namespace Dranetia.Phoenix.Interfaces.Ptz
{
    /// <summary>
    /// How a click-to-center moves the camera, and which linked cameras follow.
    /// </summary>
    public enum CenterOnPointMode
    {
        None,
        Default,
        Normal,
        Instant,
        Drag,
        Absolute,
        AbsolutePan,
        PanAndTilt,
        CenterAllCameras,
        CenterLinkedCamerasOnly,
        CenterCamerasInBoard,
        OperateMap
    }
}
