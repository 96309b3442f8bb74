/*
 * Holds the name, number and snapshot shown in a camera callout, with a loading flag that starts
 * true and is cleared by callers. DisplayName combines name and number and is re-announced
 * whenever either of them changes.
 */
using System.Windows.Media.Imaging;
using Common.ViewModel;
using Dranetia.Phoenix.Common;

namespace VxMap.UI.ViewModels
{
    public class CameraCalloutViewModel : NotifyPropertyChangedBase
    {
        private BitmapImage _snapshot;
        private string _name;
        private int _number;
        private bool _isSnapshotLoading;

        public CameraCalloutViewModel()
        {
            IsSnapshotLoading = true;
        }

        public BitmapImage Snapshot
        {
            get { return _snapshot; }
            set { Set(ref _snapshot, value); }
        }

        public bool IsSnapshotLoading
        {
            get { return _isSnapshotLoading; }
            set { Set(ref _isSnapshotLoading, value); }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                // Set returns true only on an actual change, so the DisplayName notification fires
                // only then.
                if (Set(ref _name, value))
                {
                    NotifyPropertyChanged(nameof(DisplayName));
                }
            }
        }

        public int Number
        {
            get { return _number; }
            set
            {
                if (Set(ref _number, value))
                {
                    NotifyPropertyChanged(nameof(DisplayName));
                }
            }
        }

        /// <summary>
        /// For example, Name "Lobby" with Number 4 gives "Lobby / 4". A blank name yields an empty
        /// string whatever the number is.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(Name))
                {
                    return $"{Name} / {Number}";
                }

                return string.Empty;
            }
        }
    }
}
