/*
 * Immutable pair holding a WPF IDataObject and a map point of caller-chosen type T, both set once
 * in the constructor.
 */
using System.Windows;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Types
{
    public class MapDropInfo<T>
    {
        public MapDropInfo(IDataObject dataObject, T mapPoint)
        {
            DataObject = dataObject;
            MapPoint = mapPoint;
        }

        public IDataObject DataObject { get; }

        public T MapPoint { get; }
    }
}
