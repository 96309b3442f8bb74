/*
 * Holds one session with the Serenity service: Authenticate signs in through SerenityAccessWrapper
 * and stores the base URI and token, and the query methods then read events, situations, users,
 * clips and snapshot frames from the system object that wrapper exposes, wrapping each result in a
 * local type. Each query returns an empty list, or false for ListenForEvents, while
 * IsAuthenticated is false, so Authenticate has to succeed first. Event paging runs through
 * GetEvents(PluginState): SetEventQueryParams turns the UI filter state into query parameters and
 * a combined "q" filter built by small helper methods, and EventStartIndex then moves forward by
 * the number of events returned. GetSnapshots works out a time window around an event, takes the
 * first media clip in it and samples frames at a fixed interval.
 */
namespace Dranetia.Phoenix.EventViewer.Services.Serenity
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Security;
    using System.Threading.Tasks;
    using System.Windows.Media.Imaging;
    using Dranetia.Phoenix.EventViewer.Services.Serenity.Types;
    using Dranetia.Phoenix.EventViewer.Utilities;
    using Dranetia.Phoenix.EventViewer.ViewModels;
    using Dranetia.Phoenix.Shared.PublicWrappers;
    using Dranetia.Serenity.Utils;

    /// <summary>
    /// Serenity
    /// </summary>
    internal class Serenity : ISerenity
    {
        /// <summary>
        /// Serenity logger
        /// </summary>
        private readonly PluginLogger.PluginLog _logger = null;

        /// <summary>
        /// Serenity Access Wrapper
        /// </summary>
        private SerenityAccessWrapper _wrapper = null;

        /// <summary>
        /// Event Client Wrapper
        /// </summary>
        private EventClientWrapper _eventWrapper = null;

        /// <summary>
        /// Initializes static members of the <see cref="Serenity"/> class.
        /// </summary>
        static Serenity()
        {
            // Added in the static constructor, so it runs once per AppDomain however many
            // instances are made; for ServicePointManager-based HTTPS connections in the whole
            // process, a server certificate is accepted only when validation reports no SSL policy
            // errors.
            ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            // Process-wide cap on concurrent connections per host for ServicePointManager
            // connections, letting parallel requests to the Serenity host run instead of queueing.
            ServicePointManager.DefaultConnectionLimit = 100;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Serenity" /> class.
        /// </summary>
        /// <param name="logger">Serenity logger</param>
        public Serenity(PluginLogger.PluginLog logger)
        {
            this._logger = logger;
            // The event client is built over the same access wrapper, so it uses whatever session
            // Authenticate sets up on that wrapper.
            this._wrapper = new SerenityAccessWrapper();
            this._eventWrapper = new EventClientWrapper(this._wrapper);
            // These three handlers only write a trace entry; received events are not passed on
            // from here.
            this._eventWrapper.OnConnectionEstablished += this.EventWrapper_OnConnectionEstablished;
            this._eventWrapper.OnEventRecevied += this.EventWrapper_OnEventRecevied;
            this._eventWrapper.OnConnectionClosed += this.EventWrapper_OnConnectionClosed;
        }

        /// <inheritdoc/>
        public bool IgnoreIncomingEvents { get; set; } = false;

        /// <inheritdoc/>
        public int EventStartIndex { get; set; } = 0;

        /// <inheritdoc/>
        public bool IsAuthenticated
        {
            // All four must hold: BaseUri and AuthToken are set only after a successful
            // Authenticate and cleared by Logout, and the wrapper must also report itself
            // authenticated with a system object present.
            get { return !string.IsNullOrWhiteSpace(BaseUri) && !string.IsNullOrWhiteSpace(AuthToken) && SerSystem != null && _wrapper.IsAuthenticated; }
        }

        /// <inheritdoc/>
        public string AuthToken { get; private set; }

        /// <inheritdoc/>
        public string BaseUri { get; private set; }

        /// <summary>
        /// Gets or sets the Seren System object.
        /// </summary>
        private Dranetia.Serenity.Interfaces.ISerSystem SerSystem
        {
            get
            {
                // The null-conditional chain gives null instead of throwing when the wrapper or
                // its security manager is missing.
                return _wrapper?.SecurityManager?.SerSystem;
            }

            set
            {
                // A write takes effect only while a system object already exists; with none
                // present, setting the property does nothing.
                if (SerSystem != null)
                {
                    _wrapper.SecurityManager.SerSystem = value;
                }
            }
        }

        #region Event Handlers

        /// <summary>
        /// Handles event producer connection established.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void EventWrapper_OnConnectionEstablished(object sender, EventArgs e)
        {
            _logger.TraceMethodCalled(nameof(EventWrapper_OnConnectionEstablished));
        }

        /// <summary>
        /// Handles the event producer event received.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Ser event arguments.</param>
        private void EventWrapper_OnEventRecevied(object sender, SerEventArgs e)
        {
            _logger.TraceMethodCalled(nameof(EventWrapper_OnEventRecevied));
        }

        /// <summary>
        /// Handles the event producer connection closed.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void EventWrapper_OnConnectionClosed(object sender, EventArgs e)
        {
            _logger.TraceMethodCalled(nameof(EventWrapper_OnConnectionClosed));
        }

        #endregion Event Handlers

        /// <inheritdoc/>
        public async Task<bool> Authenticate(string baseUri, string authToken)
        {
            // Clears the previous session first, so when the new attempt fails, the old BaseUri
            // and AuthToken are not left behind to match a session that was replaced.
            Logout();
            var success = await this._wrapper.Authenticate(baseUri, authToken);

            // Credentials are stored only on success, and IsAuthenticated depends on them being
            // non-blank.
            if (success)
            {
                this.BaseUri = baseUri;
                this.AuthToken = authToken;
            }

            return success;
        }

        /// <summary>
        /// Clears the current session and releases the system object.
        /// </summary>
        private void Logout()
        {
            // Runs only while IsAuthenticated is true; if the wrapper already reports itself
            // signed out, the stored strings and system object are left untouched.
            if (IsAuthenticated)
            {
                this.BaseUri = string.Empty;
                this.AuthToken = string.Empty;

                if (SerSystem != null)
                {
                    ((IDisposable)SerSystem).Dispose();
                    // Goes through the private setter, which writes only while a system object is
                    // still present, as it is here right after disposal.
                    SerSystem = null;
                }
            }
        }

        /// <inheritdoc/>
        public async Task<List<ISerEvent>> GetEvents(Dictionary<string, string> queryParams = null)
        {
            var events = new List<ISerEvent>();

            if (!IsAuthenticated)
            {
                return events;
            }

            // Default page size when the caller gives no "count"; calls that come through
            // GetEvents(PluginState) always carry one, "50" unless it was already present.
            int count = 100;
            if (queryParams != null && queryParams.ContainsKey("count"))
            {
                // int.Parse throws FormatException for a non-numeric value, and that exception
                // reaches the caller.
                count = int.Parse(queryParams["count"]);
            }

            var pageEvents = await SerSystem.EventManager.GetEventsAsync(queryParams, null, count);
            events.AddRange(pageEvents.Select(evt => new Types.SerEvent(evt)));

            return events;
        }

        /// <inheritdoc/>
        public async Task<List<ISerEvent>> GetEvents(PluginState pluginState)
        {
            var queryParams = SetEventQueryParams(pluginState);
            var events = await GetEvents(queryParams);
            // Advances the paging cursor by the number actually returned, so the next call's
            // "start" follows on: start 0 with 50 events returned gives start 50 next time, and an
            // empty page leaves it unchanged.
            EventStartIndex += events.Count;
            return events;
        }


        /// <inheritdoc/>
        public async Task<List<ISerSituation>> GetSituations(Dictionary<string, string> queryParams = null)
        {
            var situations = new List<ISerSituation>();

            if (!IsAuthenticated)
            {
                return situations;
            }

            var all = await SerSystem.GetSituationsAsync(queryParams, false);
            situations.AddRange(all.Select(situation => new Types.SerSituation(situation)));
            // Sorted by situation type, ignoring case.
            situations?.Sort((u1, u2) => { return String.Compare(u1.SituationType, u2.SituationType, true); });

            return situations;
        }

        /// <inheritdoc/>
        public async Task<List<ISerUser>> GetUsers()
        {
            var users = new List<ISerUser>();

            if (!IsAuthenticated)
            {
                return users;
            }

            var allUsers = await SerSystem.GetUsersAsync();
            users.AddRange(allUsers.Select(user => new Types.SerUser(user)));
            // Sorted by display name, ignoring case.
            users?.Sort((u1, u2) => { return string.Compare(u1.Name, u2.Name, true); });

            return users;
        }

        /// <inheritdoc/>
        public async Task<List<ISerClip>> GetClips(DateTime startTime, DateTime endTime, string dataSourceId)
        {
            var clips = new List<ISerClip>();

            if (!IsAuthenticated)
            {
                return clips;
            }

            // Asks only for media-type clips of the given data source between the two times.
            var allClips = await SerSystem.GetClipsAsync(Dranetia.Serenity.Interfaces.ClipType.Media, startTime, endTime, dataSourceId);
            clips.AddRange(allClips.Select(clip => new Types.SerClip(clip)));

            return clips;
        }

        /// <inheritdoc/>
        public async Task<bool> ListenForEvents()
        {
            var success = false;

            if (!IsAuthenticated)
            {
                return success;
            }

            try
            {
                // Runs the socket setup on the thread pool; any exception it throws surfaces at
                // the await and is logged, and the method then returns false.
                await Task.Run(() => _eventWrapper.CreateWebSocketForEvents(false, true));
                success = true;
            }
            catch (Exception ex)
            {
                this._logger.TraceCritical($"Unable to create web socket: {ex.Message}");
            }

            return success;
        }

        /// <summary>
        /// Builds the parameters for one page of events from the plugin state. Caller-supplied
        /// values are kept for "start" and "count" only. Every other key is added with
        /// Dictionary.Add, which throws ArgumentException if that key is already present.
        /// </summary>
        private Dictionary<string, string> SetEventQueryParams(PluginState pluginState, Dictionary<string, string> queryParams = null)
        {
            if (queryParams == null)
            {
                queryParams = new Dictionary<string, string>();
            }

            // Set start index
            if (!queryParams.ContainsKey("start"))
            {
                // The page offset comes from EventStartIndex, which GetEvents(PluginState)
                // advances after each page.
                queryParams.Add("start", EventStartIndex.ToString());
            }

            // Set limit
            if (!queryParams.ContainsKey("count"))
            {
                queryParams.Add("count", "50");
            }

            // Embed
            string embedJson = "{\"/dranetia/rel/source_device\":{}}";
            // Requests the embedded source-device relation for each returned event.
            queryParams.Add("embed", embedJson);

            // Set sort
            if ("Ascending".Equals(pluginState.SortDirection.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                if ("Needs Attention".Equals(pluginState.SortType.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    queryParams.Add("sort", "ack_state-asc");
                }
                else if ("Severity".Equals(pluginState.SortType.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    queryParams.Add("sort", "severity-desc");
                }
                else // Time is default
                {
                    queryParams.Add("sort", "time-asc");
                }
            }
            else
            {
                if ("Needs Attention".Equals(pluginState.SortType.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    queryParams.Add("sort", "ack_state-desc");
                }
                else if ("Severity".Equals(pluginState.SortType.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    queryParams.Add("sort", "severity-asc");
                }
                else // Time is default
                {
                    queryParams.Add("sort", "time-desc");
                }
            }

            // Set start/end time
            if (pluginState.StartDateTimeFilter.HasValue)
            {
                queryParams.Add("search_start_time", DateTimeExtensions.ToSerenityUTCString(pluginState.StartDateTimeFilter.Value));
            }

            if (pluginState.EndDateTimeFilter.HasValue)
            {
                queryParams.Add("search_end_time", DateTimeExtensions.ToSerenityUTCString(pluginState.EndDateTimeFilter.Value));
            }
            else
            {
                // With no end filter, the window closes at the current UTC time, taken when the
                // query is built, so events arriving later fall outside that page's range.
                queryParams.Add("search_end_time", DateTimeExtensions.ToSerenityUTCString(DateTime.UtcNow));
            }

            // Set q
            var q = GetAckStateParams(pluginState);
            // Each helper is told whether q already holds text so that it prefixes "and". For
            // example, Acknowledged with the severity range 3 to 7 gives "(ack_state eq
            // 'acked')and(severity lte '8')and(severity gte '4')".
            q += GetSeverityRange(pluginState, !string.IsNullOrWhiteSpace(q));
            // The user-events-only filter and the specific-user filter exclude each other, and
            // UserEventsOnly takes priority.
            if (pluginState.UserEventsOnly)
            {
                q += GetShowUser(!string.IsNullOrWhiteSpace(q));
            }
            else
            {
                q += GetSpecificUser(pluginState, !string.IsNullOrWhiteSpace(q));
            }

            // A specific situation type goes into its own "situation_type" parameter; the broader
            // category clause is added to q only when no specific type is set.
            if (!GetSpecificSituationType(pluginState, queryParams))
            {
                q += GetGeneralSituationType(pluginState, !string.IsNullOrWhiteSpace(q));
            }

            // When no filter applies, "q" is left out entirely.
            if (!string.IsNullOrWhiteSpace(q))
            {
                queryParams.Add("q", q);
            }

            return queryParams;
        }

        /// <summary>
        /// Gets query parameters for the acknowledgement state filter
        /// </summary>
        /// <param name="pluginState">Plugin state</param>
        /// <returns>Query parameters string</returns>
        private string GetAckStateParams(PluginState pluginState)
        {
            string q = "(ack_state eq ";

            bool hasKeys = false;
            // A non-default severity range also enters this branch, but with no acknowledgement
            // flag set, hasKeys stays false and the half-built string is thrown away below.
            // Acknowledged plus NeedsAttention gives "(ack_state eq 'acked','ack_needed')".
            if (pluginState.Acknowledged || pluginState.Logged || pluginState.NeedsAttention || pluginState.InProgress
                || pluginState.BeginSeverityRange != 1 || pluginState.EndSeverityRange != 10)
            {
                if (pluginState.Acknowledged)
                {
                    q = $"{q}'acked'";
                    hasKeys = true;
                }

                if (pluginState.Logged)
                {
                    // The Logged flag covers two states, 'auto_acked' and 'no_ack_needed'.
                    q = $"{q}{(hasKeys ? "," : string.Empty)}'auto_acked','no_ack_needed'";
                    hasKeys = true;
                }

                if (pluginState.NeedsAttention)
                {
                    q = $"{q}{(hasKeys ? "," : string.Empty)}'ack_needed'";
                    hasKeys = true;
                }

                if (pluginState.InProgress)
                {
                    q = $"{q}{(hasKeys ? "," : string.Empty)}'silenced'";
                    hasKeys = true;
                }

                q = $"{q})";
            }

            // Also covers the case where only the severity range triggered the branch, so that a
            // bare "(ack_state eq )" prefix is never returned.
            if (!hasKeys)
            {
                q = string.Empty;
            }

            return q;
        }

        private string GetSeverityRange(PluginState pluginState, bool isAppending)
        {
            var sevRange = string.Empty;
            // The full range is 1 to 10; only a narrowed range adds a clause.
            if (pluginState.BeginSeverityRange != 1 || pluginState.EndSeverityRange != 10)
            {
                try
                {
                    // Values are mirrored with 11 minus the value, so the bounds swap: a begin of
                    // 3 and an end of 7 give lte 8 and gte 4, and 1 maps to 10.
                    var lteSev = 11 - pluginState.BeginSeverityRange; // swap begin/end to match serenity
                    var gteSev = 11 - pluginState.EndSeverityRange;
                    sevRange = $"{(isAppending ? "and" : string.Empty)}(severity lte '{lteSev}')and(severity gte '{gteSev}')";
                }
                catch
                {
                }
            }

            return sevRange;
        }

        /// <summary>
        /// Gets query parameters for the user events only filter
        /// </summary>
        /// <param name="isAppending">Whether the parameters are appended to existing ones</param>
        /// <returns>Query parameters string</returns>
        private string GetShowUser(bool isAppending)
        {
            // Keeps only events that carry a source user name.
            return $"{(isAppending ? "and" : string.Empty)}(source_user_name exists)";
        }

        /// <summary>
        /// Gets query parameters for the specific user filter
        /// </summary>
        /// <param name="pluginState">Plugin state</param>
        /// <returns>Query parameters string</returns>
        private string GetSpecificUser(PluginState pluginState, bool isAppending)
        {
            var userNameParams = string.Empty;
            // Presence is tested on SelectName, while the value written into the clause is the
            // selected SerUser's Upn, matched against source_user_name or ack_user.
            if (!string.IsNullOrWhiteSpace(pluginState.User?.SelectName))
            {
                userNameParams = $"{(isAppending ? "and" : string.Empty)}(source_user_name,ack_user eq '{pluginState.User.SerUser.Upn}')";
            }

            return userNameParams;
        }

        /// <summary>
        /// Adds the query parameter for the specific situation filter
        /// </summary>
        /// <param name="pluginState">Plugin state</param>
        /// <returns>True if the parameter was added</returns>
        private bool GetSpecificSituationType(PluginState pluginState, Dictionary<string, string> eventQueryParams)
        {
            var hasKeys = false;
            // Writes straight into the parameter dictionary rather than into q; the return value
            // tells the caller whether to skip the category clause.
            if (!string.IsNullOrWhiteSpace(pluginState.SituationName?.SituationType))
            {
                eventQueryParams.Add("situation_type", pluginState.SituationName.SituationType);
                hasKeys = true;
            }

            return hasKeys;
        }

        private string GetGeneralSituationType(PluginState pluginState, bool isAppending)
        {
            var situationTypeParams = string.Empty;

            if (!string.IsNullOrWhiteSpace(pluginState.SituationCategory?.SituationType))
            {
                // The test uses the category's SituationType, while the value placed in the clause
                // is its SelectName.
                situationTypeParams = $"{(isAppending ? "and" : string.Empty)}(situation_type likei '{pluginState.SituationCategory.SelectName}')";
            }

            return situationTypeParams;
        }

        /// <inheritdoc/>
        public async Task<List<BitmapSource>> GetSnapshots(DateTime eventTime, string dataSourceId, int secBetweenFrames, int evenNumFrames)
        {
            List<BitmapSource> snapshots = new List<BitmapSource>();
            // Without a data source there are no clips to look up, so the result is empty.
            if (string.IsNullOrWhiteSpace(dataSourceId))
                return snapshots;

            TimeSpan timeFromEvent = TimeSpan.FromSeconds(0);
            // Builds half the window, evenNumFrames / 2 steps of secBetweenFrames: 6 frames at 2 s
            // gives 6 s, so the window runs from the event minus 6 s to the event plus 6 s. An odd
            // count rounds down, so 7 frames give 3 steps.
            for (int i = 0; i < evenNumFrames / 2; i++)
            {
                timeFromEvent = timeFromEvent.Add(TimeSpan.FromSeconds(secBetweenFrames));
            }

            // ToUniversalTime treats Local and Unspecified values as local time; a Utc value
            // passes through unchanged.
            DateTime startTime = eventTime.Subtract(timeFromEvent).ToUniversalTime();
            DateTime endTime = eventTime.Add(timeFromEvent).ToUniversalTime();

            var clips = await GetClips(startTime, endTime, dataSourceId);

            // Only the first clip returned is sampled.
            var clip = clips.FirstOrDefault();
            if (clip != null)
            {
                TimeSpan clipTimeSpan = clip.EndTime.Subtract(clip.StartTime);
                int frames = 0;
                // Counts frames as clip length divided by the interval, rounded up: a 12 s clip at
                // 2 s gives 6 frames and a 13 s clip gives 7, which the cap below then reduces to
                // evenNumFrames. A zero-length clip gives no frames.
                while (clipTimeSpan.TotalMilliseconds > 0)
                {
                    clipTimeSpan = clipTimeSpan.Subtract(TimeSpan.FromSeconds(secBetweenFrames));
                    frames++;
                }

                if (frames > evenNumFrames)
                {
                    frames = evenNumFrames;
                }

                for (int i = 0; i < frames; i++)
                {
                    // Sampling starts at the window start rather than the clip's own start and
                    // steps by the interval; null frames are skipped, so fewer than frames images
                    // can come back.
                    var bs = await clip.GetSnapshot(startTime);
                    if (bs != null)
                    {
                        snapshots.Add(bs);
                    }

                    startTime = startTime.Add(TimeSpan.FromSeconds(secBetweenFrames));
                }
            }

            return snapshots;
        }
    }
}
