namespace Dranetia.Phoenix.Common.Constants
{
    /// <summary>The state of a button whose image changes with the mouse.</summary>
    public enum ImageState
    {
        Normal,
        Hover,
        Pressed
    }
}
