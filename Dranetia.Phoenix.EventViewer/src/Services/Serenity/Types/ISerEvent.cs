using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.EventViewer.Services.Serenity.Types
{
    /// <summary>
    /// Defines a Serenity event.
    /// </summary>
    internal interface ISerEvent
    {
        /// <summary>
        /// Current acknowledgement state of the event:
        /// AckNeeded, Acked, AutoAcked, NoAckNeeded,
        /// Silenced
        /// </summary>
        string AckState { get; }

        /// <summary>
        /// Time at which the event was acknowledged.
        /// Type is YYYY-MM-DDTHH:MM:SS.mmmZ.
        /// </summary>
        string AckTime { get; }

        /// <summary>
        /// User that acknowledged the event.
        /// </summary>
        string AckUser { get; }

        /// <summary>
        /// Id of the device that generated the event.
        /// </summary>
        string GeneratorDeviceId { get; }

        /// <summary>
        /// Id of the event.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Situation type of the event.
        /// </summary>
        string SituationType { get; }

        /// <summary>
        /// Id of the source device of the event.
        /// </summary>
        string SourceDeviceId { get; }

        /// <summary>
        /// User that generated the event.
        /// </summary>
        string SourceUsername { get; }

        /// <summary>
        /// Time at which the event occurred.
        /// Must match this format exactly.
        /// YYYY-MM-DDTHH:MM:SS.mmmZ
        ///  T and Z are literal
		/// MMM is milliseconds (three decimal places)
		/// (must be constant three digits for consistent sorting)
        /// </summary>
        string Time { get; }

        bool AudibleNotify { get; }

        /// <summary>
        /// Event properties as a string of key-value pairs.
        /// This is an JSON object containing various event
        /// properties as defined by the Serenity API.
        /// </summary>
        Dictionary<string, object> Properties { get; }

        /// <summary>
        /// Severity can be sorted with severity-asc and severity-desc from Const.
        /// </summary>
        int Severity { get; }
        int Wakeup { get; }

        /// <summary>
        /// The Embedded members describe a single device record carried with the event, not a list
        /// of devices.
        /// </summary>
        bool EmbeddedDeviceIsCamera { get; }
        bool EmbeddedDeviceIsEnabled { get; }
        string EmbeddedId { get; }
        string EmbeddedIp { get; }
        string EmbeddedModel { get; }
        string EmbeddedName { get; }
        string EmbeddedSerial { get; }
        string EmbeddedState { get; }
        string EmbeddedVersion { get; }
        string EmbeddedDeviceType { get; }
        /// <summary>
        /// Unlike the string Time, this sorts by value whatever its text format. The string only
        /// sorts correctly at a fixed width: written at variable width, 09.95Z would come before
        /// 09.9Z because '5' is below 'Z'.
        /// </summary>
        DateTime UtcTime { get; }

        /// <summary>
        /// Future functionality - for now assume that
        /// storage device is unique
        /// </summary>
        Task<string> GetDataSourceId();

        /// <summary>
        /// Silences this event for the provided number
        /// of seconds.
        /// </summary>
        /// <param name="seconds">Number of seconds to silence</param>
        Task<bool> SilenceAsync(int seconds);

        /// <summary>
        /// Acknowledges this event.
        /// </summary>
        Task<bool> Acknowledge();
    }
}
