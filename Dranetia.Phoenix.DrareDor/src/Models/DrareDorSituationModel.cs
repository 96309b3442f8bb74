/*
 * Turns a situation, an event type with its notification, audio, logging and snooze settings, into
 * an editable observable model that also serves as an ISourceTag entry. It can be built with fixed
 * defaults from a name and type, from a server ISerSituation, or as a copy of another model
 * through UpdateSituationDetails. Users and Roles gather the user and role ids of each
 * notification on the server situation. Notification yields one notification style derived from
 * Notify, PopupBanner and AckNeeded unless a value has been assigned to it.
 */
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Converters;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class DrareDorSituationModel : SituationModel, ISourceTag
    {
        private bool _isNewSituation;
        private string _customAudioFileLocation;
        /// <summary>
        /// Both start true, so a model built without a server situation reports itself available
        /// and its Log setting editable.
        /// </summary>
        private bool _isSituationAvailable = true;
        private bool _isLogWriteable = true;
        /// <summary>
        /// Created once and exposed read-only through Resources, so bound code always sees the same
        /// collection instance; callers change its contents, not the reference.
        /// </summary>
        private readonly ObservableCollection<DrareDorDataSourceModel> _resources = new ObservableCollection<DrareDorDataSourceModel>();
        private readonly SituationCategoryToDisplayStringConverter _situationCategoryConverter = new SituationCategoryToDisplayStringConverter();

        public List<string> Users { get; set; } = new List<string>();

        public List<string> Roles { get; set; } = new List<string>();

        /// <summary>
        /// Defaults for a locally created situation: logging on, notification and all audio and
        /// banner behaviour off, one play, severity 5, no source device and three snooze intervals.
        /// </summary>
        public DrareDorSituationModel(string name, string type, string oppositeType = "") : base(name, type, oppositeType)
        {
            AckNeeded = false;
            AudibleLoopDelay = 0;
            AudibleNotify = false;
            AudiblePlayCount = 1;
            AutoAck = -1;
            ExpandBanner = true;
            PopupBanner = false;
            Log = true;
            Notify = false;
            Severity = 5;
            SourceDeviceId = null;
            SnoozeIntervals = new List<int>() { 60, 300, 600 };
            WindowsEventLogging = false;
        }

        public DrareDorSituationModel(ISerSituation serSituation) : base(serSituation.Name, serSituation.SituationType, serSituation.OppositeSituationType)
        {
            AckNeeded = serSituation.AckNeeded;
            AudibleLoopDelay = serSituation.AudibleLoopDelay;
            AudibleNotify = serSituation.AudibleNotify;
            AudiblePlayCount = serSituation.AudiblePlayCount;
            AutoAck = serSituation.AutoAck;
            ExpandBanner = serSituation.ExpandBanner;
            PopupBanner = serSituation.PopupBanner;
            Log = serSituation.Log;
            // Log stays editable unless the server reports the field named "Log" as read-only.
            IsLogWriteable = !serSituation.IsWritableFieldReadOnly("Log");
            Notify = serSituation.Notify;

            // A disabled Notify overrides the server flags: AckNeeded, AudibleNotify and
            // PopupBanner are forced false, so GetNotificationType then returns NONE.
            if (!Notify)
            {
                AckNeeded = AudibleNotify = PopupBanner = false;
            }

            Severity = serSituation.Severity;
            SourceDeviceId = serSituation.SourceDeviceId;
            SnoozeIntervals = serSituation.SnoozeIntervals;
            ServiceType = serSituation.ServiceType;
            
            // A null Notifications list leaves Users and Roles empty. Ids from several
            // notifications are appended in order, and duplicates are kept.
            if (serSituation.Notifications != null)
            {
                foreach (var notification in serSituation.Notifications)
                {
                    Users.AddRange(notification.UserIds);
                    Roles.AddRange(notification.RoleIds);
                }
            }

            WindowsEventLogging = serSituation.WindowsEventLogging;
        }

        /// <summary>
        /// The base receives the name and types, then UpdateSituationDetails copies the remaining
        /// settings.
        /// </summary>
        public DrareDorSituationModel(DrareDorSituationModel other) : base(other.Name, other.EventType, other.OppositeEventType)
        {
            UpdateSituationDetails(other);
        }

        #region ISourceTags

        public string Description => (EventType).SituationTypeToDescription();

        public string SourceID => EventType;

        public string SourceName => UserFriendlyName;

        /// <summary>
        /// Passes the category Type as a string to the display converter with no target type,
        /// parameter or culture, then applies ToString to the converter's result.
        /// </summary>
        public string SourceProperty => _situationCategoryConverter.Convert(Type.ToString(), null, null, null).ToString() ?? string.Empty;
        
        public string SourceNameWithProperty => Name;
        
        public string SourceImageIconName => string.Empty;
        
        public bool IsSourceAvailable
        {
            get => _isSituationAvailable;
            set => Set(ref _isSituationAvailable, value, nameof(IsSourceAvailable));
        }

        #endregion ISourceTags
        public bool IsLogWriteable
        {
            get => _isLogWriteable;
            set => Set(ref _isLogWriteable, value, nameof(IsLogWriteable));
        }

        public ObservableCollection<DrareDorDataSourceModel> Resources => _resources;

        public bool IsNewSituation
        {
            get => _isNewSituation;
            set => Set(ref _isNewSituation, value, nameof(IsNewSituation));
        }

        public string CustomAudioFileLocation
        {
            get => _customAudioFileLocation;
            set => Set(ref _customAudioFileLocation, value, nameof(CustomAudioFileLocation));
        }
        
        public ISerByteArray CustomAudioBinary { get; set; }

        /// <summary>
        /// Copies settings one by one through the setters, and a null argument changes nothing.
        /// Users and Roles become new lists via ToList (null stays null), while SnoozeIntervals is
        /// assigned as the same reference. ServiceType, Resources, CustomAudioBinary,
        /// IsSourceAvailable and any assigned Notification value are not copied.
        /// </summary>
        public void UpdateSituationDetails(DrareDorSituationModel situationDetails)
        {
            if (situationDetails is not null)
            {
                Name = situationDetails.Name;
                EventType = situationDetails.EventType;
                OppositeEventType = situationDetails.OppositeEventType;
                AckNeeded = situationDetails.AckNeeded;
                AudibleLoopDelay = situationDetails.AudibleLoopDelay;
                AudibleNotify = situationDetails.AudibleNotify;
                AudiblePlayCount = situationDetails.AudiblePlayCount;
                AutoAck = situationDetails.AutoAck;
                ExpandBanner = situationDetails.ExpandBanner;
                PopupBanner = situationDetails.PopupBanner;
                Log = situationDetails.Log;
                IsLogWriteable = situationDetails.IsLogWriteable;
                Notify = situationDetails.Notify;
                Severity = situationDetails.Severity;
                SourceDeviceId = situationDetails.SourceDeviceId;
                SnoozeIntervals = situationDetails.SnoozeIntervals;
                IsNewSituation = situationDetails.IsNewSituation;
                CustomAudioFileLocation = situationDetails.CustomAudioFileLocation;
                Users = situationDetails.Users?.ToList();
                Roles = situationDetails.Roles?.ToList();
                WindowsEventLogging = situationDetails.WindowsEventLogging;
            }
        }

        public bool IsFilterByText(string filterText)
        {
            // Matches when the trimmed filter occurs case-insensitively in the friendly name or in
            // the source device id. For example, "lobby" matches a situation whose SourceDeviceId
            // contains "Lobby" even if its name does not.
            return FilterByField(UserFriendlyName, filterText) || FilterByField(SourceDeviceId, filterText);
        }
        private bool FilterByField(string fieldValue, string filterText)
        {
            return fieldValue.HasValue()
                && !(fieldValue.IndexOf(filterText.Trim(), StringComparison.CurrentCultureIgnoreCase) < 0);
        }

        /// <summary>
        /// Null until Notification is assigned; while it is null, the getter recomputes the style
        /// from the flags on every read.
        /// </summary>
        private NotificationType? _notification;

        /// <summary>The notification style the editor shows; until set it follows the flags (see GetNotificationType).</summary>
        public NotificationType Notification
        {
            get => _notification ?? GetNotificationType();
            // After the first assignment the stored value is returned, so later changes to Notify,
            // PopupBanner or AckNeeded no longer alter Notification.
            set => Set(ref _notification, value, nameof(Notification));
        }

        /// <summary>Kind of the server service that raises the situation (analytics rules, inputs, …).</summary>
        public ServiceType ServiceType { get; set; }

        /// <summary>The notification style that Notify, PopupBanner and AckNeeded describe.</summary>
        public NotificationType GetNotificationType()
        {
            // Example: Notify true, PopupBanner false and AckNeeded true gives ACKNOWLEDGEMENT.
            // Notify true with both other flags false gives NONE, the same result as Notify false.
            if (!Notify)
            {
                return NotificationType.NONE;
            }
            if (PopupBanner)
            {
                return AckNeeded ? NotificationType.BANNER_REQUIRING_ACKNOWLEDGEMENT : NotificationType.BANNER;
            }
            return AckNeeded ? NotificationType.ACKNOWLEDGEMENT : NotificationType.NONE;
        }
    }
}
