/*
 * Plain mutable holder for a window's size, position, state and style values plus its
 * ViewModelContext, with no logic of its own.
 */
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// Track all the required window properties, height
    /// width, position.
    /// </summary>
    public class WindowContext
    {
        /// <summary>
        /// Leaves every value at its default and ViewModelContext null, to be filled in through the
        /// setters.
        /// </summary>
        public WindowContext()
        {
        }

        public WindowContext(ViewModelContext viewModelContext)
        {
            this.ViewModelContext = viewModelContext;
        }

        public double Height { get; set; }

        public double Width { get; set; }

        public double Top { get; set; }

        public double Left { get; set; }

        public int WindowState { get; set; }

        public int WindowStyle { get; set; }

        public ViewModelContext ViewModelContext { get; set; }
    }
}
