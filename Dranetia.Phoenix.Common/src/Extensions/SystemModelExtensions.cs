using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>Site names put before a message about those sites ("Site A, Site B: ...").</summary>
    public static class SystemModelExtensions
    {
        /// <summary>The site's name as a header, or nothing for no site.</summary>
        public static string NameWithHeader(this SystemModel site) =>
            site == null ? string.Empty : site + ": ";

        /// <summary>
        /// The sites' names as a header, each under the name its entry in <paramref name="allSites"/> has now (the list may
        /// hold older copies); nothing for no site.
        /// </summary>
        public static string NameWithHeader(this IEnumerable<SystemModel> sites, IEnumerable<SystemModel> allSites)
        {
            var names = (sites ?? Enumerable.Empty<SystemModel>())
                .Select(s => allSites?.FirstOrDefault(a => a.MatchesSite(s)) ?? s)
                .Where(s => s != null)
                .Select(s => s.ToString())
                .ToList();
            return names.Count == 0 ? string.Empty : string.Join(", ", names) + ": ";
        }
    }
}
