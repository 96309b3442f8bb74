namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// Tells the cells that PTZ commands work again; the selected cell in PTZ mode clears its notifications and marks
    /// it handled.
    /// </summary>
    public class PtzOkMessage
    {
        public bool Handled { get; set; }
    }
}
