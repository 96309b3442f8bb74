/*
 * Holds one recording schedule on the client: its name, id, action, all-sources flag, its triggers
 * and the data sources it covers. A schedule is built once from an ISerSchedule. Later copies go
 * through Update, which rebuilds each trigger with the trigger copy constructor. DeleteTriggers
 * finds the triggers tied to one time table and asks each to delete itself on the server through
 * DeleteTrigger. It drops from Triggers only those whose deletion reports success.
 */
namespace Dranetia.Phoenix.DrareDor.Models
{
    using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Phoenix.Common.Model;
    using Dranetia.Phoenix.Common.ViewModel;
    using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
    using Dranetia.Serenity.Interfaces;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;

    public class DrareDorScheduleModel : ScheduleModel
    {
        public const int MAX_SCHEDULE_TRIGGERS = 16;

        public ObservableCollection<DrareDorDataSourceModel> Sources => _sources;

        private readonly ObservableCollection<DrareDorDataSourceModel> _sources = new();

        public DrareDorScheduleModel()
        {
        }

        /// <summary>
        /// Sources is not filled from the server schedule and stays empty here, and a null trigger
        /// collection leaves Triggers empty.
        /// </summary>
        public DrareDorScheduleModel(ISerSchedule schedule)
            : this()
        {
            Name = schedule.Name;
            Id = schedule.Id;
            Action = schedule.Action;
            AllDataSources = schedule.AllDataSources;

            if (schedule.ScheduleTriggers is not null)
            {
                foreach (var item in schedule.ScheduleTriggers)
                {
                    Triggers.Add(new DrareDorScheduleTriggerModel(item));
                }
            }
        }

        public void Update(DrareDorScheduleModel schedule)
        {
            Name = schedule.Name;
            Id = schedule.Id;
            Action = schedule.Action;
            AllDataSources = schedule.AllDataSources;

            // Triggers and Sources are cleared first, so repeated updates replace their contents
            // instead of appending to them.
            Triggers.Clear();
            foreach (var trigger in schedule.Triggers)
            {
                // A trigger that is not a DrareDorScheduleTriggerModel becomes null here, and
                // the copy constructor then dereferences it.
                var newTrigger = (trigger as DrareDorScheduleTriggerModel);
                Triggers.Add(new DrareDorScheduleTriggerModel(newTrigger));
            }

            Sources.Clear();
            Sources.AddRange(schedule.Sources);
        }

        /// <summary>
        /// Does not touch Triggers; removing the model from the collection is left to the caller,
        /// as DeleteTriggers does after a true result.
        /// </summary>
        public async Task<bool> DeleteTrigger(DrareDorScheduleTriggerModel trigger)
        {
            if (trigger is null)
            {
                throw new ArgumentNullException(nameof(trigger), "Cannot be null.");
            }

            return await trigger.DeleteAsync();
        }

        public async Task<bool> DeleteTriggers(string timeTableId)
        {
            bool removedAllTriggers = true;

            // Only DrareDorScheduleTriggerModel entries are considered. The snapshot array lets
            // Triggers.Remove run inside the loop without changing the sequence being enumerated.
            var triggers = Triggers.OfType<DrareDorScheduleTriggerModel>().ToArray();
            foreach (var trigger in triggers)
            {
                // A null timeTableId matches the triggers whose TimeTableId is also null.
                if (trigger.HasTimeTable(timeTableId))
                {
                    bool success = false;
                    try
                    {
                        success = await DeleteTrigger(trigger);
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"Delete schedule trigger failed", ex);
                        success = false;
                    }

                    if (success)
                    {
                        Triggers.Remove(trigger);
                    }
                    else
                    {
                        // A failed or throwing deletion keeps the trigger in the collection and
                        // makes the method return false; when no trigger matches, it returns true.
                        removedAllTriggers = false;
                    }
                }
            }

            return removedAllTriggers;
        }

        public object Clone()
        {
            // Starts from an empty model, so the clone has its own Triggers and Sources
            // collections, which Update fills.
            DrareDorScheduleModel clone = new DrareDorScheduleModel();
            clone.Update(this);
            return clone;
        }
    }
}
