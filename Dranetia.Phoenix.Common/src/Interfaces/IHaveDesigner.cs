namespace Dranetia.Phoenix.Common.Interfaces
{
    /// <summary>
    /// A window that holds an object-detection designer and can give it the keyboard focus.
    /// </summary>
    public interface IHaveDesigner
    {
        void FocusDesigner();
    }
}
