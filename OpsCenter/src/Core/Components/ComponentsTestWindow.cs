using System.Windows;

namespace Dranetia.Phoenix.UI.Core.Components
{
    /// <summary>
    /// The DEBUG-only components test window that GlobalWindowManager opens when EnableComponentsTestWindow is set. Its
    /// view model (ComponentsTestWindowViewModel) stays out of the build (README), so the window opens empty.
    /// </summary>
    public class ComponentsTestWindow : Window
    {
        public ComponentsTestWindow()
        {
            Title = "Components test";
        }
    }
}
