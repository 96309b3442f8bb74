using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Model;
using DataSourceModel = Dranetia.Phoenix.UI.Prime.SourceList.DataSourceModel;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// A tab that cycles its cells through a list of sources, each shown for the dwell time.
    /// </summary>
    [DataContract]
    public class SequenceTabModeModel : TabModeModel
    {
        private ObservableCollection<DataSourceModel> _dataSources = new ObservableCollection<DataSourceModel>();
        private int _dwellTime = 10;
        private TimeUnit _dwellTimeUnit = TimeUnit.Seconds;
        private ReplacementMethodType _replacementMethod = ReplacementMethodType.ONE_AT_A_TIME;
        private bool _isSidePanelExpanded = true;

        /// <summary>The sources to sequence, in order.</summary>
        [DataMember]
        public ObservableCollection<DataSourceModel> DataSources
        {
            get { return _dataSources; }
            set { Set(ref _dataSources, value); }
        }

        /// <summary>How long each source stays in its cell, in <see cref="DwellTimeUnit"/>s.</summary>
        [DataMember]
        public int DwellTime
        {
            get { return _dwellTime; }
            set
            {
                if (Set(ref _dwellTime, value))
                    NotifyPropertyChanged(nameof(DwellTimeSpan));
            }
        }

        [DataMember]
        public TimeUnit DwellTimeUnit
        {
            get { return _dwellTimeUnit; }
            set
            {
                if (Set(ref _dwellTimeUnit, value))
                    NotifyPropertyChanged(nameof(DwellTimeSpan));
            }
        }

        /// <summary>The dwell time as a span.</summary>
        public TimeSpan DwellTimeSpan => ToTimeSpan(DwellTime, DwellTimeUnit);

        /// <summary>Whether the sequence replaces one cell at a time or the whole grid.</summary>
        [DataMember]
        public ReplacementMethodType ReplacementMethod
        {
            get { return _replacementMethod; }
            set { Set(ref _replacementMethod, value); }
        }

        [DataMember]
        public bool IsSidePanelExpanded
        {
            get { return _isSidePanelExpanded; }
            set { Set(ref _isSidePanelExpanded, value); }
        }

        public override bool IsSidePanelVisible => true;

        public override void CopyTo(TabModeModel tabMode)
        {
            base.CopyTo(tabMode);
            if (tabMode is SequenceTabModeModel sequence)
            {
                sequence.DataSources = new ObservableCollection<DataSourceModel>(DataSources ?? Enumerable.Empty<DataSourceModel>());
                sequence.DwellTime = DwellTime;
                sequence.DwellTimeUnit = DwellTimeUnit;
                sequence.ReplacementMethod = ReplacementMethod;
                sequence.IsSidePanelExpanded = IsSidePanelExpanded;
            }
        }

        public override bool IsEquivalentTo(TabModeModel tabMode)
        {
            return base.IsEquivalentTo(tabMode)
                && tabMode is SequenceTabModeModel sequence
                && sequence.DwellTime == DwellTime
                && sequence.DwellTimeUnit == DwellTimeUnit
                && sequence.ReplacementMethod == ReplacementMethod
                && (sequence.DataSources ?? new ObservableCollection<DataSourceModel>()).Select(d => d.ID)
                    .SequenceEqual((DataSources ?? new ObservableCollection<DataSourceModel>()).Select(d => d.ID));
        }

        protected static TimeSpan ToTimeSpan(int value, TimeUnit unit)
        {
            switch (unit)
            {
                case TimeUnit.Minutes: return TimeSpan.FromMinutes(value);
                case TimeUnit.Hours: return TimeSpan.FromHours(value);
                case TimeUnit.Days: return TimeSpan.FromDays(value);
                default: return TimeSpan.FromSeconds(value);
            }
        }
    }
}
