/*
 * Code-behind for the empty cell's view. It turns off full screen and uses
 * assignDataSourceContainer as its call-up dialog container. It also marks the view as a drag
 * source while it is loaded and unmarks it on unload.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.UI.Util.DragDrop;

namespace Dranetia.Phoenix.UI.Cell
{
    public partial class EmptyCellView : CellViewBase
    {
        public EmptyCellView()
        {
            InitializeComponent();
            CanGoFullScreen = false;
            CellCallUpDialogContainer = assignDataSourceContainer;
        }

        protected override void OnLoaded(object sender, RoutedEventArgs e)
        {
            base.OnLoaded(sender, e);
            DragHelper.SetIsDragSource(this, true);
        }

        protected override void OnUnloaded(object sender, RoutedEventArgs e)
        {
            base.OnUnloaded(sender, e);
            // Undone after the base unload so a cell taken out of the visual tree no longer starts
            // drags.
            DragHelper.SetIsDragSource(this, false);
        }
    }
}
