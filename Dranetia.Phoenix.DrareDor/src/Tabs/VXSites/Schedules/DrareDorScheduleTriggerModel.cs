/*
 * Holds the settings of one recording schedule trigger, either filled with defaults or copied from
 * a wrapped ISerScheduleTrigger when the model is constructed. The copy constructor reads from the
 * wrapped trigger when one exists, and from the source model's properties otherwise. DeleteAsync
 * works only through the wrapped trigger, and ToString and FriendlyEventName build display text
 * from Event and Framerate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites.Schedules
{
    /// <summary>
    /// Dranetia Tools Schedule Trigger model
    /// </summary>
    public class DrareDorScheduleTriggerModel : ScheduleTriggerModel
    {
        /// <summary>
        /// The schedule trigger being wrapped
        /// </summary>
        private ISerScheduleTrigger _trigger;

        /// <summary>
        /// Constructor
        /// </summary>
        public DrareDorScheduleTriggerModel()
        {
            // establish some defaults
            DailyEndTime = new TimeSpan();
            DailyStartTime = new TimeSpan();
            Framerate = RecordFramerate.FullFrameRate;
            PostTrigger = 0;
            PreTrigger = 0;
            RecurMonthly = new List<int>();
            Recurrence = RecurrenceType.Daily;
            RecurWeekly = new List<int>();
            RecurYearly = new List<int>();
            Timeout = 30;
            // Fills days 1 to 31, weekdays 1 to 7 and months 1 to 12, so a new trigger recurs on
            // every day, weekday and month by default.
            for (var i = 1; i <= 31; i++)
            {
                RecurMonthly.Add(i);
                if (i <= 7)
                    RecurWeekly.Add(i);
                if (i <= 12)
                    RecurYearly.Add(i);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="trigger">The triggert being wrapped</param>
        public DrareDorScheduleTriggerModel(ISerScheduleTrigger trigger)
        {
            _trigger = trigger;

            DailyEndTime = _trigger.DailyEndTime;
            DailyStartTime = _trigger.DailyStartTime;
            Event = _trigger.Event;
            Framerate = _trigger.Framerate;
            Id = _trigger.Id;
            PostTrigger = _trigger.PostTrigger;
            PreTrigger = _trigger.PreTrigger;
            // ToList gives the model its own list, separate from the trigger's sequence; a null
            // sequence stays null.
            RecurMonthly = _trigger.RecurMonthly?.ToList();
            Recurrence = _trigger.Recurrence;
            RecurWeekly = _trigger.RecurWeekly?.ToList();
            RecurYearly = _trigger.RecurYearly?.ToList();
            Timeout = _trigger.Timeout;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="trigger">The schedule trigger model being wrapped</param>
        public DrareDorScheduleTriggerModel(DrareDorScheduleTriggerModel trigger) : this()
        {
            // Calling this() first applies the defaults, but every property is then overwritten
            // below.
            _trigger = trigger._trigger;
            // When the source wraps a trigger, values come from a fresh model built on that
            // trigger, so edits made only on the source model's properties are not carried over.
            if (_trigger != null)
                trigger = new DrareDorScheduleTriggerModel(_trigger);

            DailyEndTime = trigger.DailyEndTime;
            DailyStartTime = trigger.DailyStartTime;
            Event = trigger.Event;
            Framerate = trigger.Framerate;
            Id = trigger.Id;
            PostTrigger = trigger.PostTrigger;
            PreTrigger = trigger.PreTrigger;
            // Each list is copied, so changing one model's lists leaves the other's unchanged.
            RecurMonthly = trigger.RecurMonthly?.ToList();
            Recurrence = trigger.Recurrence;
            RecurWeekly = trigger.RecurWeekly?.ToList();
            RecurYearly = trigger.RecurYearly?.ToList();
            Timeout = trigger.Timeout;
        }

        /// <summary>
        /// Delete the schedule trigger
        /// </summary>
        public async Task<bool> DeleteAsync()
        {
            var success = false;

            try
            {
                // Returns false when nothing is wrapped or the trigger reports it cannot be
                // deleted; an exception is logged at debug level and also yields false.
                if ((_trigger != null) && _trigger.CanDelete)
                    success = await _trigger.DeleteAsync();
            }
            catch (Exception ex)
            {
                Log.DebugException(string.Format("Failed to delete the schedule trigger {0}", Id), ex);
            }

            return success;
        }

        /// <summary>
        /// Get the event name in a friendly format
        /// </summary>
        public string FriendlyEventName
        {
            get
            {
                var friendlyName = string.Empty;
                if (!string.IsNullOrWhiteSpace(Event))
                {
                    // Takes the second '/'-separated segment, which must exist or the indexing
                    // throws; for example "x/motion_detected" becomes "Motion Detected".
                    var eventName = Event.Split('/')[1];
                    var words = eventName.Split('_');
                    foreach (var word in words)
                        friendlyName += string.Format("{0}{1} ", char.ToUpper(word.First()), word.Substring(1));
                    // Removes the space appended after the last word.
                    friendlyName = friendlyName.Trim();
                }
                return friendlyName;
            }
        }

        /// <summary>
        /// Get a string representation
        /// </summary>
        public override string ToString()
        {
            var val = string.Empty;

            // An empty Event is shown as continuous recording, labelled by Framerate; with an
            // event the text always says Full Frame Rate, whatever Framerate holds.
            if (string.IsNullOrWhiteSpace(Event))
            {
                if (Framerate == RecordFramerate.FullFrameRate)
                    val += "Continuous Full Frame Rate";
                else
                    val += "Continuous Reduced Frame Rate";
            }
            else
            {
                val += string.Format("Full Frame Rate on: {0}", FriendlyEventName);
            }

            return val;
        }
    }
}
