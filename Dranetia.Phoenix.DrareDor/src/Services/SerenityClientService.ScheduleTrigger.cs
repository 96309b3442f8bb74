/*
 * Copies the editable fields of a DrareDor schedule trigger onto the matching trigger of a
 * schedule fetched from Serenity, then saves it and reports success as a bool. The schedule is
 * looked up by name and id, and the trigger by id within that schedule. A missing schedule, a
 * missing trigger or a trigger that cannot be edited all return false. Any exception is logged
 * rather than rethrown and also returns false.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public abstract partial class SerenityClientService: ISerenityClientService, IClientService
    {
        /// <summary>
        /// Updates a ScheduleTrigger in Serenity
        /// </summary>
        /// <param name="trigger">DrareDorScheduleTriggerModel instance being updated</param>
        /// <returns>A task with the result of whether the update was a success</returns>
        public async Task<bool> UpdateScheduleTrigger(DrareDorScheduleTriggerModel trigger, DrareDorScheduleModel schedule)
        {
            bool result = false;

            try
            {
                var serSchedule = await GetScheduleByNameAsync(schedule.Name, schedule.Id);
                var serSchedTrigger = serSchedule?.ScheduleTriggers.FirstOrDefault(tt => tt.Id == trigger.Id);

                if (serSchedTrigger != null)
                {
                    // Empty strings become null, so a blank value and a missing value from the
                    // model end up the same on the Serenity trigger.
                    serSchedTrigger.Action = string.IsNullOrEmpty(trigger.Action) ? null : trigger.Action;
                    serSchedTrigger.Event = string.IsNullOrEmpty(trigger.Event) ? null : trigger.Event;
                    serSchedTrigger.EventInactive = string.IsNullOrEmpty(trigger.EventInactive) ? null : trigger.EventInactive;
                    serSchedTrigger.Framerate = trigger.Framerate;
                    serSchedTrigger.PostTrigger = trigger.PostTrigger;
                    serSchedTrigger.PreTrigger = trigger.PreTrigger;
                    serSchedTrigger.Timeout = trigger.Timeout;
                    serSchedTrigger.TimeTableId = trigger.TimeTableId;

                    // The fields are assigned even when CanEdit is false, but only an editable
                    // trigger is saved; otherwise result stays false.
                    if (serSchedTrigger.CanEdit)
                    {
                        var updatedScheduleTrigger = await serSchedTrigger.SaveAsync();
                        result = updatedScheduleTrigger.IsSuccess;
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Error("Threw while attempting to update a schedule trigger", ex);
            }

            return result;
        }
    }
}
