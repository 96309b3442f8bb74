using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Dranetia.Phoenix.UI.Core.Behaviors
{
    /// <summary>
    /// Moves a tab window when the user drags it by a bare part of the window (a panel or border that no
    /// control inside handled the press on), e.g. its footer toolbar. A maximized window stays put.
    /// </summary>
    public class TabWindowDraggingBehavior : Behavior<Window>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.MouseLeftButtonDown += Window_MouseLeftButtonDown;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseLeftButtonDown -= Window_MouseLeftButtonDown;
            base.OnDetaching();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Handled || AssociatedObject.WindowState == WindowState.Maximized)
            {
                return;
            }

            // Presses on cells, buttons and other controls are theirs; only the window's own background moves it.
            if (!(e.OriginalSource is Panel || e.OriginalSource is Border))
            {
                return;
            }

            AssociatedObject.DragMove();
        }
    }
}
