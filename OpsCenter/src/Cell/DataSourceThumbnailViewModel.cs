/*
 * Exposes a data source's most recent snapshot as a bindable thumbnail. LoadThumbnail asks a live
 * source for a fresh snapshot, then raises a change notification so bindings read Thumbnail again.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Cell
{
    public class DataSourceThumbnailViewModel : NotifyPropertyChangedBase
    {
        private readonly ISerDataSource _dataSource;

        public DataSourceThumbnailViewModel(ISerDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        public BitmapSource Thumbnail => _dataSource.LastSnapShot;

        public async Task LoadThumbnail()
        {
            try
            {
                // Sources that are not live or cannot snapshot are skipped, leaving Thumbnail at
                // whatever LastSnapShot already holds; failures are only logged.
                if (_dataSource.Live && _dataSource.CanSnapShot())
                {
                    await _dataSource.SnapShot(150);
                    NotifyPropertyChanged(nameof(Thumbnail));
                }
            }
            catch (Exception ex)
            {
                Log.WarnException("Could not retrieve snapshot.", ex);
            }
        }
    }
}
