using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// Informs the application that the registered type was modified.
    /// </summary>
    public class SituationModifiedMessage : MessageBase
    {
        #region Constructors
        /// <summary>
        /// Create a new message instance with the given situation details.
        /// </summary>
        /// <param name="serEvent">ISerEvent that represents the message data.</param>
        public SituationModifiedMessage(ISerEvent serEvent)
        {
            // Every property reads from the event, so a null event is rejected here rather than
            // failing later.
            if (serEvent == null)
            {
                throw new ArgumentNullException();
            }
            _serEvent = serEvent;

            object modSituationType = null;
            object sourceDeviceId = null;

            // Grab the correct modified type out of the properties if it exists
            if (!_serEvent.Properties.TryGetValue(_typeKey, out modSituationType))
            {
                // try the fallback in case this isn't ops 3
                if (!_serEvent.Properties.TryGetValue(_typeKeyFallback, out modSituationType))
                {
                    // Only a warning; construction continues and ModifiedSituationType stays null.
                    Log.Warn("Unable to determine the type of situation being modified.");
                }
            }
            // A missing key leaves SourceDeviceId null.
            _serEvent.Properties.TryGetValue(_sourceDeviceIdKey, out sourceDeviceId);
            
            // Values are stored as strings, so a non-string property yields its ToString text.
            ModifiedSituationType = modSituationType?.ToString();
            SourceDeviceId = sourceDeviceId?.ToString();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The type of the modified situation.
        /// </summary>
        public string ModifiedSituationType
        {
            get;
        }

        /// <summary>
        /// The device id of the source.
        /// </summary>
        public string SourceDeviceId
        {
            get;
        }

        /// <summary>
        /// Return the situation type for the current situation message
        /// </summary>
        public string SituationType
        {
            // Read from the event on each access, not captured at construction.
            get { return _serEvent.Situation_Type; }
        }

        /// <summary>
        /// The id of the system where the situation originated.
        /// </summary>
        public string SystemId
        {
            get
            {
                return _serEvent.SystemId;
            }
        }

        /// <summary>
        /// Gets the changes from a registered details models.
        /// </summary>
        public Dictionary<string, object> Changes
        { 
            // Recomputed from the event's properties on every read.
            get { return _serEvent.GetModChangesFromProperties();}
        }

        #endregion

        #region Private Members
        private readonly ISerEvent _serEvent;
        private readonly string _typeKeyFallback = "type";
        private readonly string _typeKey = "situation_type";
        private readonly string _sourceDeviceIdKey = "situation_source_device_id";
        #endregion
    }
}
