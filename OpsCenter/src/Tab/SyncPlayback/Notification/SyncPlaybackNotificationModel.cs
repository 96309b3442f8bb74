/*
 * Holds the message, tooltip and image for a sync-playback notification, and raises a change
 * notification for a property only when its value differs. The one- and two-argument constructors
 * pass the message as the tooltip where needed and chain to the three-argument one, filling the
 * image from an application resource. The parameterless one chains with an empty message.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback.Notification
{
    public class SyncPlaybackNotificationModel : SeObservableObject
    {
        string _notificationMessage;
        string _notificationTooltip;
        ImageSource _image;

        /// <summary>
        /// This chains through the resource lookup, so Application.Current must exist and hold the
        /// warning image resource, or FindResource throws.
        /// </summary>
        public SyncPlaybackNotificationModel() : this(string.Empty) { }

        /// <summary>
        /// Uses the desired message for notification and tooltip as well, and sets default image to Yellow Warning Icon
        /// </summary>
        public SyncPlaybackNotificationModel(string notificationMessage) : this(notificationMessage, notificationMessage, (ImageSource) Application.Current.FindResource("Warning16x14WarnAImage")) { }

        /// <summary>
        /// Sets specified notification message and tooltip and sets default image to Yellow Warning Icon
        /// </summary>
        public SyncPlaybackNotificationModel(string notificationMessage, string notificationTooltip) : this(notificationMessage, notificationTooltip, (ImageSource) Application.Current.FindResource("Warning16x14WarnAImage")) { }

        /// <summary>
        /// Fields are set directly, so construction raises no property change notifications.
        /// </summary>
        public SyncPlaybackNotificationModel(string notificationMessage, string notificationTooltip, ImageSource image)
        {
            _notificationMessage = notificationMessage;
            _notificationTooltip = notificationTooltip;
            _image = image;
        }

        public string NotificationMessage
        {
            get { return _notificationMessage; }
            set
            {
                // Strings compare by value, so assigning equal text raises nothing.
                if (_notificationMessage != value)
                {
                    _notificationMessage = value;
                    RaisePropertyChanged(() => NotificationMessage);
                }
            }
        }

        public string NotificationTooltip
        {
            get { return _notificationTooltip; }
            set
            {
                if (_notificationTooltip != value)
                {
                    _notificationTooltip = value;
                    RaisePropertyChanged(() => NotificationTooltip);
                }
            }
        }

        public ImageSource Image
        {
            get { return _image; }
            set
            {
                // ImageSource compares by reference here, so a different instance of the same
                // picture still raises a change.
                if (_image != value)
                {
                    _image = value;
                    RaisePropertyChanged(() => Image);
                }
            }
        }
    }
}
