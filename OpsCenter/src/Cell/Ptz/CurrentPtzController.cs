namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// The PTZ controller that joystick and keyboard input drive: the cell or plugin last put in PTZ mode sets it.
    /// </summary>
    public static class CurrentPtzController
    {
        public static IPtzControllerBase PtzController { get; set; } = NullPtzController.Instance;
    }
}
