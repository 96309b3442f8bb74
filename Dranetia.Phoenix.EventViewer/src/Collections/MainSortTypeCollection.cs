/*
 * Observable list of MainSortType items whose changes notify bound views.
 */
using System.Collections.ObjectModel;
using Dranetia.Phoenix.EventViewer.Models.Types;

namespace Dranetia.Phoenix.EventViewer.Collections
{
    internal class MainSortTypeCollection : ObservableCollection<MainSortType>
    {
    }
}
