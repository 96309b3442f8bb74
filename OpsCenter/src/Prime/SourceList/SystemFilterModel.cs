/*
 * Filter entry for one system that displays just its name.
 */
using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    public class SystemFilterModel
    {
        public SystemFilterModel(string id, string name, bool isAggregated = true)
        {
            Id = id;
            Name = name;
            IsAggregated = isAggregated;
        }

        /// <summary>
        /// Built from a SystemModel, the entry takes the system's ID and name and is never
        /// aggregated; the other constructor lets the caller choose and defaults to aggregated.
        /// </summary>
        public SystemFilterModel(SystemModel system)
        {
            Id = system.SystemId;
            Name = system.Name;
            IsAggregated = false;
        }

        public string Id { get; set; }

        public string Name { get; set; }

        public bool IsAggregated { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
