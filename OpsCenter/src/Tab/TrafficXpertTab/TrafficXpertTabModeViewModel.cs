using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Tab.TabMode;
using System;
using System.Collections.ObjectModel;

namespace Dranetia.Phoenix.UI.Tab.TrafficXpertTab
{
    /// <summary>
    /// View model for TrafficXpert tab window properties.
    /// </summary>
    public class TrafficXpertTabModeViewModel : TabModeViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TrafficXpertTabModeViewModel(ISecurityManager securityManager, ISchedulerFactory schedulerFactory, TrafficXpertTabModeModel tabMode, TabViewModel parentTabViewModel)
            : base(securityManager, schedulerFactory, tabMode, parentTabViewModel)
        {
        }

        /// <summary>
        /// Type-cast TabMode to proper Mode type.
        /// </summary>
        public TrafficXpertTabModeModel TrafficXpertTabMode
        {
            get { return TabMode as TrafficXpertTabModeModel; }
        }

        /// <summary>
        /// Contains the list of last count minutes.
        /// </summary>
        private static readonly ReadOnlyCollection<int> VIEW_LAST_MINUTES_LIST =
            new ReadOnlyCollection<int>(new System.Collections.Generic.List<int>
            {
                5,
                10,
                15,
                30,
                TimeSpan.FromHours(1).TotalMinutes.ToInt32(),
                TimeSpan.FromHours(3).TotalMinutes.ToInt32(), 
                0,
            });

        /// <summary>
        /// Gets a list of View Last counter minutes.
        /// </summary>
        public ReadOnlyCollection<int> ViewLastMinutesList { get { return VIEW_LAST_MINUTES_LIST; } }

        /// <summary>
        /// Contains the list of auto reset minutes.
        /// </summary>
        private static readonly ReadOnlyCollection<int> AUTO_RESET_MINUTES_LIST =
            new ReadOnlyCollection<int>(new System.Collections.Generic.List<int>
            {
                5,
                10,
                15,
                30,
                TimeSpan.FromHours(1).TotalMinutes.ToInt32(),
                TimeSpan.FromHours(2).TotalMinutes.ToInt32(),
                TimeSpan.FromHours(24).TotalMinutes.ToInt32(),
                TimeSpan.FromDays(7).TotalMinutes.ToInt32(),
                TimeSpan.FromDays(30).TotalMinutes.ToInt32(),
            });

        /// <summary>
        /// Gets a list of Auto Reset counter minutes.
        /// </summary>
        public ReadOnlyCollection<int> AutoResetMinutesList { get { return AUTO_RESET_MINUTES_LIST; } }

        /// <summary>
        /// StartTime when Counters Reset.
        /// </summary>
        public DateTime StartTime
        {
            get { return _startTime; }
            set { Set(ref _startTime, value); }
        }
        /// <summary>
        /// StartTime when Counters Reset.
        /// </summary>        
        private DateTime _startTime = DateTime.UtcNow;

        /// <summary>
        /// Total elapsed time since Counters Reset.
        /// </summary>
        public TimeSpan TotalTime
        {
            get { return _totalTime; }
            set { Set(ref _totalTime, value); }
        }
        /// <summary>
        /// Total elapsed time since Counters Reset.
        /// </summary>
        private TimeSpan _totalTime = TimeSpan.Zero;

        /// <summary>
        /// Called when the tab mode changes.
        /// </summary>
        protected override void OnTabModeChanged(TabModeModel oldTabMode, TabModeModel newTabMode)
        {
            base.OnTabModeChanged(oldTabMode, newTabMode);
        }
    }
}
