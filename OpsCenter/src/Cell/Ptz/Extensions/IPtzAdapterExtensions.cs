namespace Dranetia.Phoenix.UI.Cell.Ptz.Extensions
{
    using Dranetia.Phoenix.Interfaces.Ptz;

    /// <summary>
    /// Provide useful extension methods to <see cref="IPtzAdapter"/>.
    /// </summary>
    public static class IPtzAdapterExtensions
    {
        /// <summary>
        /// Used as the zoom floor when the adapter reports no minimum.
        /// </summary>
        private const int MINIMUM_LIMIT_DEFAULT = 100;

        /// <summary>
        /// Calculate the ptz adapter zoom percentage.
        /// </summary>
        ///
        /// <returns>
        /// The percentage.
        /// </returns>
        public static double GetZoomPercentage(this IPtzAdapter ptzAdapter)
        {
            // Maps zoom onto 0..1 between min and max. For example, min 100, max 1100 and Z 600
            // give 500/1000 = 0.5. An unknown Z counts as 0, which here gives a negative result.
            var maxZ = ptzAdapter.Limits.Z.Max<int>();
            var minimumLimit = ptzAdapter.Limits.Z.Min<int?>() ?? MINIMUM_LIMIT_DEFAULT;
            var z = (ptzAdapter.Z ?? 0) - minimumLimit;
            var relativeMax = maxZ - minimumLimit;

            // Min equal to max would divide by zero, so 0 is reported instead.
            if (relativeMax == 0)
            {
                return 0;
            }

            return (double)z / relativeMax;
        }
    }
}
