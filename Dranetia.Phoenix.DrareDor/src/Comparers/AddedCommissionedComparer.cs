using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.DrareDor.Comparers
{
    /// <summary>
    /// Orders devices by how far along they are on the selected site: not added, then added, then
    /// commissioned.
    /// </summary>
    public class AddedCommissionedComparer : ISourceObjectComparer
    {
        public string SelectedSiteId { get; set; }

        public int Compare(object x, object y)
        {
            var xDevice = x as DeviceModel;
            var yDevice = y as DeviceModel;

            // Sorts non-added devices at the top
            // added non-commissioned devices in the second position
            // and commissioned devices in the last position
            return GetSortOrder(xDevice).CompareTo(GetSortOrder(yDevice));
        }

        /// <summary>
        /// Devices on another site always get 0, whatever their added or commissioned state.
        /// </summary>
        public int GetSortOrder(DeviceModel device)
        {
            // If added to the selected site
            if (string.Equals(device.SiteId, SelectedSiteId))
            {
                if (device.Commissioned)
                {
                    return 2;
                }
                else if (device.IsAdded)
                {
                    return 1;
                }
            }
            return 0;
        }
    }
}
