using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// A sequence of the sources that have active alarms, filtered by source and event type, whose
    /// cells close themselves after the auto-close time.
    /// </summary>
    [DataContract]
    public class AlarmSequenceTabModeModel : SequenceTabModeModel
    {
        private int _autoCloseTime = 5;
        private TimeUnit _autoCloseTimeUnit = TimeUnit.Minutes;
        private AutoCloseMode _autoCloseMode = AutoCloseMode.NOT_ENABLED;
        private DataSourcesToIncludeMode _dataSourcesToIncludeMode = DataSourcesToIncludeMode.ALL;
        private EventsToIncludeMode _eventsToIncludeMode = EventsToIncludeMode.ALERT_BASED;
        private ObservableCollection<SituationModel> _selectedEvents = new ObservableCollection<SituationModel>();

        [DataMember]
        public int AutoCloseTime
        {
            get { return _autoCloseTime; }
            set
            {
                if (Set(ref _autoCloseTime, value))
                    NotifyPropertyChanged(nameof(AutoCloseTimeSpan));
            }
        }

        [DataMember]
        public TimeUnit AutoCloseTimeUnit
        {
            get { return _autoCloseTimeUnit; }
            set
            {
                if (Set(ref _autoCloseTimeUnit, value))
                    NotifyPropertyChanged(nameof(AutoCloseTimeSpan));
            }
        }

        /// <summary>How long an alarm source stays before its cell closes.</summary>
        public TimeSpan AutoCloseTimeSpan => ToTimeSpan(AutoCloseTime, AutoCloseTimeUnit);

        [DataMember]
        public AutoCloseMode AutoCloseMode
        {
            get { return _autoCloseMode; }
            set { Set(ref _autoCloseMode, value); }
        }

        /// <summary>All sources with alarms, or only those in <see cref="SequenceTabModeModel.DataSources"/>.</summary>
        [DataMember]
        public DataSourcesToIncludeMode DataSourcesToIncludeMode
        {
            get { return _dataSourcesToIncludeMode; }
            set { Set(ref _dataSourcesToIncludeMode, value); }
        }

        /// <summary>Every alert's event, or only the <see cref="SelectedEvents"/> types.</summary>
        [DataMember]
        public EventsToIncludeMode EventsToIncludeMode
        {
            get { return _eventsToIncludeMode; }
            set { Set(ref _eventsToIncludeMode, value); }
        }

        [DataMember]
        public ObservableCollection<SituationModel> SelectedEvents
        {
            get { return _selectedEvents; }
            set { Set(ref _selectedEvents, value); }
        }

        public override void CopyTo(TabModeModel tabMode)
        {
            base.CopyTo(tabMode);
            if (tabMode is AlarmSequenceTabModeModel alarm)
            {
                alarm.AutoCloseTime = AutoCloseTime;
                alarm.AutoCloseTimeUnit = AutoCloseTimeUnit;
                alarm.AutoCloseMode = AutoCloseMode;
                alarm.DataSourcesToIncludeMode = DataSourcesToIncludeMode;
                alarm.EventsToIncludeMode = EventsToIncludeMode;
                alarm.SelectedEvents = new ObservableCollection<SituationModel>(SelectedEvents ?? Enumerable.Empty<SituationModel>());
            }
        }

        public override bool IsEquivalentTo(TabModeModel tabMode)
        {
            return base.IsEquivalentTo(tabMode)
                && tabMode is AlarmSequenceTabModeModel alarm
                && alarm.AutoCloseTime == AutoCloseTime
                && alarm.AutoCloseTimeUnit == AutoCloseTimeUnit
                && alarm.AutoCloseMode == AutoCloseMode
                && alarm.DataSourcesToIncludeMode == DataSourcesToIncludeMode
                && alarm.EventsToIncludeMode == EventsToIncludeMode
                && (alarm.SelectedEvents ?? new ObservableCollection<SituationModel>()).Select(e => e.EventType)
                    .SequenceEqual((SelectedEvents ?? new ObservableCollection<SituationModel>()).Select(e => e.EventType));
        }
    }
}
