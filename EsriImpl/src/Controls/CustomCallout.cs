/*
 * A map callout that skips arranging its overlay when it has no visible location and no content,
 * and otherwise arranges normally.
 */
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;

namespace EsriImpl.Controls
{
    public class CustomCallout : Callout
    {
        protected override void OnArrangeOverlay(ViewOverlayArrangeParameters parameters)
        {
            if (parameters.Visibility == LocationVisibility.None && Content == null)
            {
                return;
            }

            base.OnArrangeOverlay(parameters);
        }
    }
}
