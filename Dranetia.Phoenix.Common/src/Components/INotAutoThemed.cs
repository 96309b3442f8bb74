namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// Marks a control that keeps its own look: the theme helper does not restyle it.
    /// </summary>
    public interface INotAutoThemed
    {
    }
}
