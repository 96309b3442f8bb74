using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// The base of the cell views: runs OnLoaded and OnUnloaded when the view is loaded and unloaded.
    /// </summary>
    public class CellViewBase : UserControl
    {
        public CellViewBase()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        protected virtual void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        protected virtual void OnUnloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
