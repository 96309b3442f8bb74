/*
 * Gathers the string literals used with Serenity in one place: a relation path, field and query
 * parameter names, sort keys and acknowledgement states. Callers then share one spelling of each.
 */
namespace Dranetia.Phoenix.EventViewer.Services.Serenity.Types
{
    internal static class Const
    {
        /// <summary>
        /// A relation path, unlike the plain snake_case names below.
        /// </summary>
        public const string SourceDeviceRel = "/dranetia/rel/source_device";

        /// <summary>
        /// Field and filter names in snake_case.
        /// </summary>
        public const string ResourceId = "resource_id";
        public const string ResourceType = "resource_type";
        public const string AllTags = "all_tags";
        public const string Type = "type";
        public const string DataSourceId = "data_source_id";
        public const string SearchStartTime = "search_start_time";
        public const string SearchEndTime = "search_end_time";
        public const string ModifiedSince = "modified_since";
        public const string ServicePropertyId = "service_property_id";
        public const string AllPrivateTags = "all_private_tags";
        public const string SystemId = "_system_id";
        public const string SituationType = "situation_type";

        /// <summary>
        /// Paging, embedding, sorting and filter parameter names; the advanced filter is sent under
        /// the key "q".
        /// </summary>
        public const string Count = "count";
        public const string Start = "start";
        public const string Embed = "embed";
        public const string Sort = "sort";
        public const string AdvancedFilter = "q";

        /// <summary>
        /// Each sort key is a field name and a direction joined by a hyphen, for example
        /// "time-desc".
        /// </summary>
        public const string AckStateAsc = "ack_state-asc";
        public const string SeverityDesc = "severity-desc";
        public const string TimeAsc = "time-asc";
        public const string AckStateDesc = "ack_state-desc";
        public const string SeverityAsc = "severity-asc";
        public const string TimeDesc = "time-desc";

        /// <summary>
        /// The acknowledgement states listed in the comment on ISerEvent.AckState.
        /// </summary>
        public const string AckNeeded = "ack_needed";
        public const string Acked = "acked";
        public const string AutoAcked = "auto_acked";
        public const string NoAckNeeded = "no_ack_needed";
        public const string Silenced = "silenced";
    }
}
