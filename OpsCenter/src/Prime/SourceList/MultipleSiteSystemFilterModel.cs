/*
 * A system filter entry that also carries an IP address and a duplicate-name flag, which together
 * decide its displayed text.
 */
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using System;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    public class MultipleSiteSystemFilterModel:SystemFilterModel
    {
        public MultipleSiteSystemFilterModel(string id, string name, string ip, bool isAggregated=true) : base(id, name, isAggregated)
        {
            Id = id;
            Name = name;
            Ip = ip;
            IsAggregated = isAggregated;
        }

        public MultipleSiteSystemFilterModel(SystemModel system) : base(system)
        {
            Ip = system.Address;
        }
       
        public string Ip { get; set; }

        public bool IsDuplicateName { get; set; }

        /// <summary>
        /// A duplicate name that is aggregated shows the name, the IP and the aggregated label,
        /// separated by spaces; a duplicate that is not aggregated drops the label; without the
        /// duplicate flag only the name shows, whatever IsAggregated is.
        /// </summary>
        public override string ToString()
        {

            if (IsDuplicateName && IsAggregated)
                return String.Format("{0} {1} {2}", Name, Ip, PhoenixStrings.AggregatedText);
            if (IsDuplicateName)
                return String.Format("{0} {1}", Name, Ip);
          return  Name;
        }
    }
}
