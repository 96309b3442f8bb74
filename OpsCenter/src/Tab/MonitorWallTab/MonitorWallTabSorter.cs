/*
 * Orders monitor walls by the same friendly name the UI displays, so the list order matches the
 * visible labels, including the site suffix when multiple sites are enabled.
 */
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.UI.Tab.MonitorWallTab
{
    public class MonitorWallTabSorter : IComparer<MonitorWallModel>
    {
        // "Natural" sorting matches how windows decides how files are ordered
        // https://en.wikipedia.org/wiki/Natural_sort_order
        public int Compare(MonitorWallModel mw1, MonitorWallModel mw2)
        {
            var right = string.Empty;
            var left = string.Empty;

            // A null wall compares as an empty name, so it sorts together with walls that have
            // neither a name nor an id.
            if (mw1 != null)
            {
                left = MonitorWallFriendlyNameConverter.GetFriendlyName(mw1);
            }
            if (mw2 != null)
            {
                right = MonitorWallFriendlyNameConverter.GetFriendlyName(mw2);
            }

            return left.NaturalCompare(right);
        }
    }
}
