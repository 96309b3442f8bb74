/*
 * Reads a marker's selection flag from an ArcGIS feature attribute.
 */
using Esri.ArcGISRuntime.Data;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Extensions
{
    internal static class FeatureExtensions
    {
        #region Public Methods

        public static bool IsSelected(this Feature feature)
        {
            // A null attribute gives false, and a boxed value that is not an int makes the
            // unboxing cast throw.
            return 1 == (int?)feature.GetAttributeValue(MarkerFields.IsSelectedField);
        }

        #endregion
    }
}
