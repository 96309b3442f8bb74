using Dranetia.Phoenix.DrareDor.Models;
using System.Collections.ObjectModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Collections
{
    /// <summary>
    /// Used to track changes to available models (bins, cams, hotspots, bookmarks)
    /// </summary>
    public class DrawingCollection : ObservableCollection<DrareDorDrawingModel>
    {
    }
}
