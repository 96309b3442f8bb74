/*
 * Holds one thumbnail image and its timestamp as bindable properties for display.
 */
using System;
using System.Windows.Media;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Cell.Models
{
    public class ThumbnailModel : SeObservableObject
    {
        private ImageSource _thumbnail;
        private DateTime _timeStamp;

        public ImageSource Thumbnail
        {
            get => _thumbnail;
            set
            {
                // Notification fires only when a different value is assigned, so re-assigning the
                // same image or timestamp triggers no binding update.
                if (_thumbnail != value)
                {
                    _thumbnail = value;
                    RaisePropertyChanged(() => Thumbnail);
                }
            }
        }

        public DateTime TimeStamp
        {
            get => _timeStamp;
            set
            {
                if (_timeStamp != value)
                {
                    _timeStamp = value;
                    RaisePropertyChanged(() => TimeStamp);
                }
            }
        }
    }
}
