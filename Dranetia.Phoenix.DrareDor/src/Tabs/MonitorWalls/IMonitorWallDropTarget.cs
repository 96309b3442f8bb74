using System.Windows;
using GongSolutions.Wpf.DragDrop;

namespace Dranetia.Phoenix.DrareDor.Tabs.MonitorWalls
{
    /// <summary>
    /// The drop target of the monitor wall designer: monitors dragged from the list land on the wall, at the
    /// drop point the view translates into wall coordinates.
    /// </summary>
    public interface IMonitorWallDropTarget
    {
        void DragOver(IDropInfo dropInfo);

        void Drop(IDropInfo dropInfo, Point translatedDropPosition);
    }
}
