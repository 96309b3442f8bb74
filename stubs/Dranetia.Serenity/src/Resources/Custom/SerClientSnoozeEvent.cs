// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    using System;

    /// <summary>The client event that tells the server (and the other workstations) that a user snoozed an event.</summary>
    public class SerClientSnoozeEvent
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
    }
}
