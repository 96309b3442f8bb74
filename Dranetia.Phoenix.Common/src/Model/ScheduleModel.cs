using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A recording schedule.</summary>
    public class ScheduleModel : SeObservableObject
    {
        private string _id;
        private string _name;
        private bool _alwaysOn;
        private bool _allDataSources;
        private List<ScheduleTriggerModel> _triggers;

        public virtual string Id
        {
            get => _id;
            set => Set(ref _id, value);
        }

        public virtual string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public virtual bool AlwaysOn
        {
            get => _alwaysOn;
            set => Set(ref _alwaysOn, value);
        }

        public virtual bool AllDataSources
        {
            get => _allDataSources;
            set => Set(ref _allDataSources, value);
        }

        public virtual List<ScheduleTriggerModel> Triggers
        {
            get => _triggers;
            set => Set(ref _triggers, value);
        }

        private string _action;

        /// <summary>What the schedule does when it applies (for example, record).</summary>
        public virtual string Action
        {
            get => _action;
            set => Set(ref _action, value);
        }
    }
}
