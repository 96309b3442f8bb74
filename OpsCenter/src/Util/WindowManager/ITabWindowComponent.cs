using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.ViewModel;
using System.Linq;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    /// <summary>
    /// Create new tab windows
    /// </summary>
    public interface ITabWindowComponent
    {
        /// <summary>
        /// Creates a new TabWindow physical window.
        /// </summary>
        /// <param name="windowContext">The window configuration information.</param>
        /// <param name="show">True to show the window, false to create the window and wait to show it.</param>
        /// <typeparam name="TViewModel">The type of viewModel to open in the TabWindow.  The viewmodel must inherit from from TabViewModelBase.</typeparam>>
        /// <returns>The new TabWindow with the specified viewModel type.</returns>
        TabWindow NewTabWindow<TViewModel>(WindowContext windowContext, bool show) where TViewModel : SeViewModelBase;

        /// <summary>
        /// Number of tab windows currently registered.
        /// </summary>
        int GetRegisteredWindowsCount();
    }
}
