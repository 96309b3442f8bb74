/*
 * Plain data classes with public get/set properties and no logic: ListEvents wraps a list of Event
 * records, and each Event can carry related source device records in its _embedded dictionary.
 */
using System.Collections.Generic;

namespace Mapping
{
    public class ListEvents
    {
        public string _type { get; set; }
        public List<Event> events { get; set; }
    }

    public class Event
    {
        public string _type { get; set; }
        public Dictionary<string, string> _links { get; set; }
        public string id { get; set; }
        /// <summary>
        /// Times are kept as strings; nothing here parses them.
        /// </summary>
        public string time { get; set; }
        public string situation_type { get; set; }
        public string ack_state { get; set; }
        public string ack_time { get; set; }
        public string source_device_id { get; set; }
        public string source_user_name { get; set; }
        public int severity { get; set; }
        public string generator_device_id { get; set; }
        /// <summary>
        /// Values are typed as object, so readers must check or cast each one.
        /// </summary>
        public Dictionary<string, object> properties { get; set; }
        public bool audible_notify { get; set; }
        /// <summary>
        /// Keyed by string; each value is a full device record.
        /// </summary>
        public Dictionary<string, DranetiaRelSourceDevice> _embedded { get; set; }
        public string _last_modified { get; set; }
    }

    public class DranetiaRelSourceDevice
    {
        public string _type { get; set; }
        public Dictionary<string, string> _links { get; set; }
        public string _system_id { get; set; }
        public bool commissioned { get; set; }
        public string id { get; set; }
        public string ip { get; set; }
        public bool license_required { get; set; }
        public string model { get; set; }
        public string name { get; set; }
        public bool dranetia_hardware { get; set; }
        public string state { get; set; }
        public string type { get; set; }
        public string _last_modified { get; set; }
    }
}
