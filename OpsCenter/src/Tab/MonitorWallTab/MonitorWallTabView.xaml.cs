using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.ViewModel;
using GongSolutions.Wpf.DragDrop;

namespace Dranetia.Phoenix.UI.Tab.MonitorWallTab
{
    /// <summary>
    ///     Interaction logic for MonitorWallTabView.xaml
    /// </summary>
    public partial class MonitorWallTabView : UserControl
    {
        public MonitorWallTabView()
        {
            InitializeComponent();
            // Drops must be allowed on the whole view for the preview drag handlers below to run.
            AllowDrop = true;
        }

        protected override void OnPreviewDragEnter(DragEventArgs e)
        {
            base.OnPreviewDragEnter(e);
            // Checked on the preview pass so the tab decides before any monitor viewer below the
            // pointer handles the event.
            var monitorViewer = (e.OriginalSource as FrameworkElement)?.FindVisualParent<MonitorViewer>();
            if (monitorViewer == null)        // Don't allow drops over monitor viewers
            {
                if (e.Data.GetDataPresent(typeof(TabDefinitionModel))) // assuming you don't want to drag in a diff tab def
                {
                    // A tab definition shows Move; any other data shows Copy. Both are marked
                    // handled so controls below do not change the effect.
                    e.Effects = DragDropEffects.Move;
                    e.Handled = true;
                }
                else
                {
                    e.Effects = DragDropEffects.Copy;       // let any draggable trigger this effect
                    e.Handled = true;
                }
            }
        }

        protected override void OnPreviewDrop(DragEventArgs e)
        {
            base.OnPreviewDrop(e);
            var monitorViewer = (e.OriginalSource as FrameworkElement)?.FindVisualParent<MonitorViewer>();
            if (monitorViewer == null)         // Don't allow drops over monitor viewers
            {
                // Returns without marking the event handled, so a dropped tab definition goes on
                // to the normal drop handling.
                if (e.Data.GetDataPresent(typeof(TabDefinitionModel)))
                    return;             // we just want the ability for dragging tabs once on a tab ( if you drag on something else you don't want it deleting the whole tab)

                e.Handled = true;
            }
            else
            {//The movement between monitors is disabled, however if someone manages to get something to drop on the primer in the monitor wall (possibly outside-it's own source lib)
                //it should not kill the areoview.
                if (e.Data.GetDataPresent(typeof(TabDefinitionModel)
                                          ) &&!(e.Data.GetData(typeof(TabDefinitionModel)) as TabDefinitionModel is PredefinedTabDefinitionModel)) 
                    e.Handled = true;
            }
        }

        /// <summary>The drop on a monitor, as the tab's drop handling reads it: on one of its cells when over a cell.</summary>
        private static MonitorViewerDropInfo MonitorDropInfo(object sender, DragEventArgs e)
        {
            return new MonitorViewerDropInfo(sender, e, null, ((MonitorViewer)sender).Monitor,
                (e.OriginalSource as FrameworkElement)?.DataContext as MonitorCellModel);
        }

        private void MonitorViewer_DragOver(object sender, DragEventArgs e)
        {
            var dropInfo = MonitorDropInfo(sender, e);
            (DataContext as IDropTarget)?.DragOver(dropInfo);
            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }

        private void MonitorViewer_Drop(object sender, DragEventArgs e)
        {
            // DragOver finds the payload's kind, which Drop acts on.
            var dropInfo = MonitorDropInfo(sender, e);
            var dropTarget = DataContext as IDropTarget;
            dropTarget?.DragOver(dropInfo);
            dropTarget?.Drop(dropInfo);
            e.Handled = true;
        }
    }
}
