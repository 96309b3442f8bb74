/*
 * Wraps one ISerEvent for display and actions. The constructor stores the event and runs Init.
 * Init sets the three banner flags at once and sets IsDraggable later, after an awaited
 * data-source lookup. The Friendly properties and Status are worked out from the wrapped event on
 * every read. SuppressAsync, UnSuppressAsync and Acknowledge send their action through the event.
 * When the call reports success, HandlePropertiesChanged tells bindings to re-read SerEvent,
 * HasOptions and Status.
 */
using System;

using Dranetia.Phoenix.EventViewer.Services.Serenity.Types;


using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.EventViewer.Models.Types
{
    class MainEvent : BindableBase
    {
        private const int DefaultSupressSeconds = 3600; // 1 hour

        private Boolean _isDraggable;

        public ISerEvent SerEvent { get; private set; }

        /// <summary>
        /// Init is async void, so the constructor returns before IsDraggable is settled. Until the
        /// lookup completes, IsDraggable keeps its initial false.
        /// </summary>
        public MainEvent(ISerEvent serEvent, bool notify, bool ackNeeded)
        {
            SerEvent = serEvent;
            Init(notify, ackNeeded);
        }

        /// <summary>
        /// Exactly one of IsNoBanner, IsBanner and IsAckBanner is true for any pair of notify and
        /// ackNeeded values. They are set once in Init and raise no change notification.
        /// </summary>
        public Boolean IsNoBanner { get; private set; }

        public Boolean IsBanner { get; private set; }

        public Boolean IsAckBanner { get; private set; }

        public Boolean IsDraggable
        {
            get { return _isDraggable; }
            private set { Set(ref _isDraggable, value); }
        }

        public String FriendlySituationType
        {
            get { return Utils.GetSituationFriendlyName(SerEvent.SituationType); }
        }

        /// <summary>
        /// Reverses the severity scale: 11 minus the raw value. For example, a raw severity of 3
        /// becomes 8, and 10 becomes 1.
        /// </summary>
        public int FriendlySeverity
        {
            get { return (11 - SerEvent.Severity); }
        }

        public String FriendlyTime
        {
            get { return Utils.UtcStringToUtcFormattedString(SerEvent.Time, "M/d/yyyy hh:mm:ss tt"); }
        }

        public string FriendlyUsername
        {
            get
            {
                var username = SerEvent.SourceUsername;

                // Remove the @local from the username
                if (username != null && username.ToUpper().Contains("@LOCAL"))
                {
                    var parts = username.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
                    username = parts[0];
                }

                return username;
            }
        }

        public String Status
        {
            get 
            {
                // The acknowledging user gets the same "@local" stripping as FriendlyUsername
                // before it is used in the status text.
                var user = SerEvent.AckUser;

                // Remove the @local from the username
                if (user != null && user.ToUpper().Contains("@LOCAL"))
                {
                    var parts = user.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
                    user = parts[0];
                }

                // Chooses the text from AckState. "acked" and "silenced" include the user when one
                // is present, and add a local "h:mm tt" time when AckTime can be read.
                // "ack_needed" gives "Needs Attention". Any other state, null included, falls to
                // "Logged". For example, "acked" with user "ops@local" and a readable time gives
                // "Acknowledged (3:05 PM) by ops".
                switch (SerEvent.AckState)
                {
                    case "acked":
                    {
                        if (string.IsNullOrWhiteSpace(user))
                        {
                            return "Acknowledged";
                        }

                        DateTime utcTime;

                        // The parsed utcTime serves only as a check that AckTime can be read. The
                        // time that is shown comes from a separate conversion to local time.
                        if (Utils.UtcStringToDateTime(SerEvent.AckTime, out utcTime))
                        {
                            var formattedLocalTime = Utils.UtcStringToLocalTimeString(SerEvent.AckTime, "h:mm tt");
                            return "Acknowledged (" + formattedLocalTime + ") by " + user;
                        }
                        else
                        {
                            return "Acknowledged by " + user;
                        }
                    }
                    case "ack_needed":
                        return "Needs Attention";
                    case "silenced":
                    {
                        if (string.IsNullOrWhiteSpace(user))
                        {
                            return "In-Progress";
                        }

                        DateTime utcTime;

                        if (Utils.UtcStringToDateTime(SerEvent.AckTime, out utcTime))
                        {
                            var formattedLocalTime = Utils.UtcStringToLocalTimeString(SerEvent.AckTime, "h:mm tt");
                            return "In-Progress (" + formattedLocalTime + ") by " + user;
                        }
                        else
                        {
                            return "In-Progress by " + user;
                        }
                    }
                    default:
                        return "Logged";
                }
            }
        }

        /// <summary>
        /// True only for the "ack_needed" and "silenced" states. AckState must not be null here,
        /// because CompareTo is called on it.
        /// </summary>
        public Boolean HasOptions
        {
            get 
            {
                if (SerEvent.AckState.CompareTo("ack_needed") == 0 || SerEvent.AckState.CompareTo("silenced") == 0)
                {
                    return true;
                }

                return false;
            }
        }

        private async void Init(bool notify, bool ackNeeded)
        {
            IsNoBanner = !notify;
            IsBanner = notify && !ackNeeded;
            IsAckBanner = notify && ackNeeded;

            // An exception thrown by this lookup cannot reach the caller, because the constructor
            // cannot await an async void method.
            var dataSource = await SerEvent.GetDataSourceId();

            IsDraggable = !String.IsNullOrWhiteSpace(dataSource);
        }

        /// <summary>
        /// Silences the event for DefaultSupressSeconds. When SilenceAsync returns false, no
        /// notification is raised and bindings keep their old values.
        /// </summary>
        public async System.Threading.Tasks.Task SuppressAsync()
        {
            if (SerEvent != null)
            {
                var result = await SerEvent.SilenceAsync(DefaultSupressSeconds);

                if (result)
                {
                    HandlePropertiesChanged();
                }
            }
        }

        public async System.Threading.Tasks.Task UnSuppressAsync()
        {
            if (SerEvent != null)
            {
                // A duration of 0 is passed to the same silence call to lift the suppression.
                var result = await SerEvent.SilenceAsync(0);

                if (result)
                {
                    HandlePropertiesChanged();
                }
            }
        }

        public async System.Threading.Tasks.Task Acknowledge()
        {
            if (SerEvent != null)
            {
                var result = await SerEvent.Acknowledge();

                if (result)
                {
                    HandlePropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Only these three names are raised. Bindings to other derived properties, such as
        /// FriendlyTime, are not told to refresh.
        /// </summary>
        private void HandlePropertiesChanged()
        {
            RaisePropertyChanged("SerEvent");
            RaisePropertyChanged("HasOptions");
            RaisePropertyChanged("Status");
        }
    }
}
