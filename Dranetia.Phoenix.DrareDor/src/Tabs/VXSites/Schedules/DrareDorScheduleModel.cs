/*
 * Holds a schedule as a bindable UI model, built either empty or from a service ISerSchedule,
 * whose triggers and sources are wrapped in DrareDor model types. Update copies another model's
 * fields into this one. Clone builds an empty model and runs Update on it, so the clone shares its
 * source instances with the original.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites.Schedules
{
    using Dranetia.Phoenix.Common.Model;
    using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
    using Dranetia.Serenity.Interfaces;
    using System.Collections.Generic;
    using System.Linq;

    public class DrareDorScheduleModel : ScheduleModel
    {
        private IList<DrareDorDataSourceModel> _sources;
        public IList<DrareDorDataSourceModel> Sources
        {
            get
            {
                return _sources;
            }
            set
            {
                Set(ref _sources, value);
                // IsEmptySourceList is computed from Sources, so its change is raised here;
                // without this, bindings on it would keep the old value after the list is
                // replaced.
                RaisePropertyChanged(nameof(IsEmptySourceList));
            }
        }

        public bool IsEmptySourceList
        {
            get
            {
                // A null list counts as empty, the same as a list with zero items.
                if ((Sources?.Count ?? 0) == 0)
                    return true;
                return false;
            }
        }
        public DrareDorScheduleModel() : base()
        {
            // Both lists are created here, and the ISerSchedule constructor chains to this one so
            // it can add to them straight away.
            Triggers = new List<ScheduleTriggerModel>();
            Sources = new List<DrareDorDataSourceModel>();
        }

        public DrareDorScheduleModel(ISerSchedule schedule) : this()
        {
            Name = schedule.Name;
            Id = schedule.Id;
            Action = schedule.Action;
            AllDataSources = schedule.AllDataSources;

            // A null trigger or source collection on the service schedule is read as empty, which
            // leaves the matching list empty instead of throwing.
            foreach (var t in schedule.ScheduleTriggers ?? Enumerable.Empty<ISerScheduleTrigger>())
            {
                Triggers.Add(new DrareDorScheduleTriggerModel(t));
            }

            foreach (var s in schedule.Sources ?? Enumerable.Empty<ISerDataSource>())
            {
                Sources.Add(new DrareDorDataSourceModel(s));
            }

        }

        /// <summary>
        /// Triggers are copied as new objects, but Sources are shared references, so the copy and
        /// the original hold the same source instances. A trigger that is not
        /// DrareDorScheduleTriggerModel is passed on as null.
        /// </summary>
        public void Update(DrareDorScheduleModel schedule)
        {
            Name = schedule.Name;
            Id = schedule.Id;
            Action = schedule.Action;
            AllDataSources = schedule.AllDataSources;
            Triggers.Clear();
            foreach (var x in schedule.Triggers)
            {
                DrareDorScheduleTriggerModel t = x as DrareDorScheduleTriggerModel;
                Triggers.Add(new DrareDorScheduleTriggerModel(t));
            }

            Sources.Clear();
            foreach (var s in schedule.Sources)
            {
                Sources.Add(s);
            }
        }

        /// <summary>
        /// Returns object, so callers cast the result back, as the view model's SelectedSchedule
        /// setter does.
        /// </summary>
        public object Clone()
        {
            DrareDorScheduleModel clone = new DrareDorScheduleModel();
            clone.Update(this);
            return clone;
        }
    }
}
