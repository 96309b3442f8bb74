/*
 * Extends the shared clip model with a bindable thumbnail list and a resolution read once from the
 * server clip's first data interface. The list starts empty and is filled by other code, such as
 * the merge constructor, which appends to it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.Models
{
    public class VideoClipModel : ClipModelBase, IVideoClipModel
    {
        private ObservableCollection<ThumbnailModel> _thumbnails = new ObservableCollection<ThumbnailModel>();

        public VideoClipModel(ISerClip serClip, ISerDataSource serDataSource) : base(serClip, serDataSource)
        {
            // Runs after the base constructor, so SerClip is already set. It is null when the base
            // returned early, and Resolution is then Size.Empty.
            Resolution = GetResolution();
        }

        public ObservableCollection<ThumbnailModel> Thumbnails
        {
            get => _thumbnails;
            private set
            {
                if (_thumbnails != value)
                {
                    _thumbnails = value;
                    RaisePropertyChanged(() => Thumbnails);
                }
            }
        }

        public Size Resolution { get; }

        private Size GetResolution()
        {
            Size resolution = Size.Empty;

            // Only the first data interface counts. A missing X or Y value becomes 0, so X = 1920
            // with no Y gives a 1920 × 0 size.
            if (SerClip?.DataInterfaces?.Any() ?? false)
            {
                var dataInterface = SerClip.DataInterfaces.First();
                resolution = new Size(dataInterface.XResolution ?? 0, dataInterface.YResolution ?? 0);
            }

            return resolution;
        }
    }
}
