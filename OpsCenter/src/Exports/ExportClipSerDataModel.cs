using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Cell.Models;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// The server data of an export clip: its data source, the recordings found in its span and a thumbnail, loaded by
    /// ExportSerenityManager.PopulateExportClipSerData.
    /// </summary>
    public class ExportClipSerDataModel : SeObservableObject
    {
        private bool _isLoading;
        private DataSourceViewModel _dataSource;
        private IReadOnlyCollection<IClipModel> _clips;
        private BitmapSource _thumbnail;

        public ExportClipSerDataModel(ExportClipModel exportClipModel)
        {
            ExportClipModel = exportClipModel;
        }

        public ExportClipModel ExportClipModel { get; }

        public bool IsLoading
        {
            get => _isLoading;
            set => Set(ref _isLoading, value);
        }

        public DataSourceViewModel DataSource
        {
            get => _dataSource;
            set => Set(ref _dataSource, value);
        }

        public IReadOnlyCollection<IClipModel> Clips
        {
            get => _clips;
            set
            {
                if (Set(ref _clips, value))
                {
                    RaisePropertyChanged(nameof(IsRecordingAvailable));
                }
            }
        }

        /// <summary>True once recordings were found in the clip's span.</summary>
        public bool IsRecordingAvailable => _clips != null && _clips.Count > 0;

        public BitmapSource Thumbnail
        {
            get => _thumbnail;
            set => Set(ref _thumbnail, value);
        }
    }
}
