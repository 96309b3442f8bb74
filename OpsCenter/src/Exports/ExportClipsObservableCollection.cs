/*
 * Keeps a running total of the saved clip lengths in a collection of export clips. The total is
 * recomputed whenever clips are added, removed or reset, and whenever a clip's SavedStart or
 * SavedEnd changes. A change notification is raised only when the total actually differs.
 */
using Dranetia.Phoenix.Common.Collections;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Dranetia.Phoenix.UI.Exports
{
    public class ExportClipsObservableCollection : PropertyChangedObservableCollection<ExportClipModel>
    {
        #region fields

        private TimeSpan _totalTimeSpan;
        #endregion

        #region overrides

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            UpdateTotalTimeSpan();
        }

        protected override void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, "SavedStart") || string.Equals(e.PropertyName, "SavedEnd"))
            {
                UpdateTotalTimeSpan();
            }
        }

        #endregion

        #region private methods

        private void UpdateTotalTimeSpan()
        {
            // Clips whose SavedEnd is not after SavedStart add nothing. For example, clips of 10 s
            // and 30 s plus one with equal start and end give 40 s, and an empty collection gives
            // zero.
            TotalTimeSpan = this.Where(e => e.SavedEnd > e.SavedStart).Select(e => e.SavedEnd - e.SavedStart).Aggregate(default(TimeSpan), (currentSum, nextTimeSpan) => currentSum + nextTimeSpan);
        }

        #endregion

        #region public properties

        public TimeSpan TotalTimeSpan
        {
            get
            {
                return _totalTimeSpan;
            }
            set
            {
                if (_totalTimeSpan != value)
                {
                    _totalTimeSpan = value;
                    NotifyPropertyChanged("TotalTimeSpan");
                }
            }
        }
        #endregion
    }
}
