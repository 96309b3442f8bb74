// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    using System;
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;

    /// <summary>The client event that tells the server (and the other workstations) that a user snoozed an event.</summary>
    public class SerClientSnoozeEvent : ISerNewEvent
    {
        public SerClientSnoozeEvent(string eventId, string situationType, DateTime eventTime, int durationInSeconds,
            string workstationId, string userPath, DateTime snoozeTime)
        {
            EventId = eventId;
            SituationType = situationType;
            EventTime = eventTime;
            DurationInSeconds = durationInSeconds;
            WorkstationId = workstationId;
            UserPath = userPath;
            SnoozeTime = snoozeTime;
        }

        public string EventId { get; }

        public string SituationType { get; }

        public DateTime EventTime { get; }

        public int DurationInSeconds { get; }

        public string WorkstationId { get; }

        public string UserPath { get; }

        public DateTime SnoozeTime { get; }

        /// <summary>The workstation that snoozed.</summary>
        public string SourceDeviceID => WorkstationId;

        public string SourceUserName => UserPath;

        public IEnumerable<KeyValuePair<string, object>> Properties => new[]
        {
            new KeyValuePair<string, object>("event_id", EventId),
            new KeyValuePair<string, object>("event_time", EventTime),
            new KeyValuePair<string, object>("duration", DurationInSeconds),
            new KeyValuePair<string, object>("snooze_time", SnoozeTime),
        };
    }
}
