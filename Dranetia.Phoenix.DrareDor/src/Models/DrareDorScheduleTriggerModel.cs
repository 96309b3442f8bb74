/*
 * Wraps an optional server schedule trigger in a bindable model with its action, events, frame
 * rate, pre- and post-trigger, timeout and time table id. The wrapped ISerScheduleTrigger is fixed
 * at construction and is the only thing DeleteAsync acts on, so models built with the
 * parameterless constructor always get false from it. The copy constructor passes that same
 * wrapped object on, so a schedule copy made through DrareDorScheduleModel.Update can still delete
 * on the server. UpdateModel refreshes the values after a save, and the friendly-name members and
 * ToString turn the event fields into display text.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Serenity.Interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class DrareDorScheduleTriggerModel : ScheduleTriggerModel
    {
        private readonly ISerScheduleTrigger _trigger;
        private string _friendlyEventName = string.Empty;

        /// <summary>
        /// Defaults for a trigger with no server counterpart yet: low-resolution frame rate, no
        /// pre- or post-trigger, a timeout of 30 and no time table.
        /// </summary>
        public DrareDorScheduleTriggerModel()
        {
            Framerate = RecordFramerate.LoResolution;
            PostTrigger = 0;
            PreTrigger = 0;
            Timeout = 30;
            TimeTableId = null;
        }

        public DrareDorScheduleTriggerModel(ISerScheduleTrigger trigger)
        {
            _friendlyEventName = string.Empty;
            _trigger = trigger;
            // A null server trigger leaves every value at the base class defaults.
            if (_trigger is null)
            {
                return;
            }

            Action = _trigger.Action;
            Event = _trigger.Event;
            EventInactive = _trigger.EventInactive;
            Framerate = _trigger.Framerate;
            Id = _trigger.Id;
            PostTrigger = _trigger.PostTrigger;
            PreTrigger = _trigger.PreTrigger;
            Timeout = _trigger.Timeout;
            TimeTableId = _trigger.TimeTableId;
        }

        public DrareDorScheduleTriggerModel(DrareDorScheduleTriggerModel trigger)
            : this(trigger._trigger)
        {
            // Both models hold the same server object, so this write also changes the time table
            // id that the source model's wrapped trigger reports. The other values were already
            // copied from that object by the chained constructor.
            if (_trigger is not null)
            {
                _trigger.TimeTableId = trigger.TimeTableId;
            }
            else
            {
                Action = trigger.Action;
                Event = trigger.Event;
                EventInactive = trigger.EventInactive;
                Framerate = trigger.Framerate;
                Id = trigger.Id;
                PostTrigger = trigger.PostTrigger;
                PreTrigger = trigger.PreTrigger;
                Timeout = trigger.Timeout;
            }

            TimeTableId = trigger.TimeTableId;
        }

        /// <summary>
        /// Takes the values of the server's trigger (after it was added or saved), the id included.
        /// </summary>
        public void UpdateModel(ISerScheduleTrigger trigger)
        {
            Action = trigger.Action;
            Event = trigger.Event;
            EventInactive = trigger.EventInactive;
            Framerate = trigger.Framerate;
            Id = trigger.Id;
            PostTrigger = trigger.PostTrigger;
            PreTrigger = trigger.PreTrigger;
            Timeout = trigger.Timeout;
            TimeTableId = trigger.TimeTableId;
        }

        public bool HasTimeTable(string timeTableId)
        {
            return string.Equals(timeTableId, TimeTableId);
        }

        public async Task<bool> DeleteAsync()
        {
            bool success = false;

            try
            {
                // Returns false without calling the server when there is no wrapped trigger or it
                // reports CanDelete as false; an exception is logged and also yields false.
                if (_trigger is not null && _trigger.CanDelete)
                {
                    success = await _trigger.DeleteAsync();
                }
            }
            catch (Exception ex)
            {
                Log.DebugException($"Failed to delete the schedule trigger {Id}", ex);
            }

            return success;
        }

        public string FriendlyEventName
        {
            get => _friendlyEventName;
            set => Set(ref _friendlyEventName, value);
        }

        public string FriendlyEventInactiveName
        {
            get
            {
                string name = string.Empty;

                if (!string.IsNullOrWhiteSpace(EventInactive))
                {
                    // Keeps the text after the first slash, or all of it when there is none, then
                    // capitalises each underscore-separated word; for example "input/door_open"
                    // becomes "Door Open".
                    var pieces = EventInactive.Split(new[] { '/' }, 2).Last().Split('_');
                    foreach (var piece in pieces)
                    {
                        name += $"{piece.First().ToString().ToUpper() + piece.Substring(1)} ";
                    }

                    name = name.Trim();
                }

                return name;
            }
        }

        public override string ToString()
        {
            string val = string.Empty;

            // With no event the trigger records continuously. It is labelled with the full frame
            // rate for LoResolution and with the reduced one for any other frame rate. With an
            // event it shows the friendly event name instead.
            if (string.IsNullOrWhiteSpace(Event))
            {
                if (Framerate == RecordFramerate.LoResolution)
                {
                    val += $"{PhoenixStrings.ContinuousLabel} {PhoenixStrings.FullFrameRateLabel}";
                }
                else
                {
                    val += $"{PhoenixStrings.ContinuousLabel} {PhoenixStrings.ReducedFrameRateLabel}";
                }
            }
            else
            {
                val += $"{PhoenixStrings.FullFrameRateOnLabel} {FriendlyEventName}";
            }

            return val;
        }
    }
}
