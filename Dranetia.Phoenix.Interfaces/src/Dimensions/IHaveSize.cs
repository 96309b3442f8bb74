using System.Windows;

namespace Dranetia.Phoenix.Interfaces.Dimensions
{
    /// <summary>Something drawn on screen that can tell its current size.</summary>
    public interface IHaveSize
    {
        Size GetSize();
    }
}
