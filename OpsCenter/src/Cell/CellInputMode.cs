namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// What the joystick and keyboard steer in the selected cell.
    /// </summary>
    public enum CellInputMode
    {
        NavigationInputMode,
        PlaybackInputMode,
        PtzInputMode
    }
}
