/*
 * Observable list of PathItem values, so bound views see added and removed paths.
 */
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using System.Collections.ObjectModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Collections
{
    public class PathCollection : ObservableCollection<PathItem>
    {
    }
}
