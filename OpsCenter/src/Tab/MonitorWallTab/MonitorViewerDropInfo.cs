using System.Windows;
using Dranetia.Phoenix.Common.Model;
using GongSolutions.Wpf.DragDrop;

namespace Dranetia.Phoenix.UI.Tab.MonitorWallTab
{
    /// <summary>
    /// What is dropped on a monitor viewer: the monitor and the cell under the pointer, and the
    /// payload kind that DragOver found.
    /// </summary>
    public class MonitorViewerDropInfo : DropInfo
    {
        public MonitorViewerDropInfo(object sender, DragEventArgs e, IDragInfo dragInfo, MonitorModel monitor, MonitorCellModel monitorCell)
            : base(sender, e, dragInfo)
        {
            Monitor = monitor;
            MonitorCell = monitorCell;
        }

        public MonitorModel Monitor { get; }

        public MonitorCellModel MonitorCell { get; }

        public bool PayloadIsDataSources { get; set; }

        public bool PayloadIsTabDefinition { get; set; }
    }
}
