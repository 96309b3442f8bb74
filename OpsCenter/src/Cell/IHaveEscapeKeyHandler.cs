namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// A cell that handles the escape key itself (leaves PTZ, closes its plug-in's popups).
    /// </summary>
    public interface IHaveEscapeKeyHandler
    {
        void EscKeyPressed();
    }
}
