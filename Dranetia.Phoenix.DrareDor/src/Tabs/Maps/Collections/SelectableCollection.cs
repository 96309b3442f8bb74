/*
 * Observable selection collection that counts items whose IsSelected is set and lets callers raise
 * property-change notifications.
 */
using Esri.ArcGISRuntime.Data;
using Dranetia.Phoenix.DrareDor.Collections;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Collections
{
    public class SelectableCollection<T> : SelectionObservableCollection<T>
    {
        public SelectableCollection()
        {
        }

        /// <summary>
        /// Rescanned on every read and raises no notice itself; notify with RaisePropertyAltered
        /// after selections change.
        /// </summary>
        public int SelectedCount => this.Where(i => i.IsSelected).Count();

        public void RaisePropertyAltered([CallerMemberName] string propertyName = null)
        {
            NotifyPropertyChanged(propertyName);
        }
    }
}
