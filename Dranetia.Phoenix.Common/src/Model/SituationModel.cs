using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A situation (event type) and how the client is told of it.</summary>
    public class SituationModel : SeObservableObject
    {
        private string _name;
        private string _situationId;
        private SituationType _type;
        private string _eventType;
        private string _oppositeEventType;
        private string _userFriendlyName;
        private string _sourceDeviceId;
        private int _severity;
        private bool _notify;
        private bool _ackNeeded;
        private bool _audibleNotify;
        private bool _popupBanner;
        private bool _expandBanner;
        private int _autoAck;
        private bool _log;
        private bool _windowsEventLogging;
        private int _audibleLoopDelay;
        private int _audiblePlayCount;
        private bool _isAckNeededConfigured;
        private bool _isAudibleNotifyConfigured;
        private bool _isPopupBannerConfigured;
        private List<int> _snoozeIntervals;
        private List<string> _notificationIds;
        private List<NotificationModel> _notifications;

        public SituationModel()
        {
        }

        public SituationModel(string name, string eventType, string oppositeEventType = null)
        {
            _name = name;
            _eventType = eventType;
            _oppositeEventType = oppositeEventType;
        }

        public virtual string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public virtual string SituationId
        {
            get => _situationId;
            set => Set(ref _situationId, value);
        }

        public virtual SituationType Type
        {
            get => _type;
            set => Set(ref _type, value);
        }

        public virtual string EventType
        {
            get => _eventType;
            set => Set(ref _eventType, value);
        }

        public virtual string OppositeEventType
        {
            get => _oppositeEventType;
            set => Set(ref _oppositeEventType, value);
        }

        public virtual string UserFriendlyName
        {
            get => _userFriendlyName;
            set => Set(ref _userFriendlyName, value);
        }

        public virtual string SourceDeviceId
        {
            get => _sourceDeviceId;
            set => Set(ref _sourceDeviceId, value);
        }

        public virtual int Severity
        {
            get => _severity;
            set => Set(ref _severity, value);
        }

        public virtual bool Notify
        {
            get => _notify;
            set => Set(ref _notify, value);
        }

        public virtual bool AckNeeded
        {
            get => _ackNeeded;
            set => Set(ref _ackNeeded, value);
        }

        public virtual bool AudibleNotify
        {
            get => _audibleNotify;
            set => Set(ref _audibleNotify, value);
        }

        public virtual bool PopupBanner
        {
            get => _popupBanner;
            set => Set(ref _popupBanner, value);
        }

        public virtual bool ExpandBanner
        {
            get => _expandBanner;
            set => Set(ref _expandBanner, value);
        }

        public virtual int AutoAck
        {
            get => _autoAck;
            set => Set(ref _autoAck, value);
        }

        public virtual bool Log
        {
            get => _log;
            set => Set(ref _log, value);
        }

        public virtual bool WindowsEventLogging
        {
            get => _windowsEventLogging;
            set => Set(ref _windowsEventLogging, value);
        }

        public virtual int AudibleLoopDelay
        {
            get => _audibleLoopDelay;
            set => Set(ref _audibleLoopDelay, value);
        }

        public virtual int AudiblePlayCount
        {
            get => _audiblePlayCount;
            set => Set(ref _audiblePlayCount, value);
        }

        public virtual bool IsAckNeededConfigured
        {
            get => _isAckNeededConfigured;
            set => Set(ref _isAckNeededConfigured, value);
        }

        public virtual bool IsAudibleNotifyConfigured
        {
            get => _isAudibleNotifyConfigured;
            set => Set(ref _isAudibleNotifyConfigured, value);
        }

        public virtual bool IsPopupBannerConfigured
        {
            get => _isPopupBannerConfigured;
            set => Set(ref _isPopupBannerConfigured, value);
        }

        public virtual List<int> SnoozeIntervals
        {
            get => _snoozeIntervals;
            set => Set(ref _snoozeIntervals, value);
        }

        public virtual List<string> NotificationIds
        {
            get => _notificationIds;
            set => Set(ref _notificationIds, value);
        }

        public virtual List<NotificationModel> Notifications
        {
            get => _notifications;
            set => Set(ref _notifications, value);
        }

        private Dranetia.Serenity.Interfaces.ServiceType _serviceType;

        /// <summary>The service that raises the situation.</summary>
        public virtual Dranetia.Serenity.Interfaces.ServiceType ServiceType
        {
            get => _serviceType;
            set => Set(ref _serviceType, value);
        }
    }
}
