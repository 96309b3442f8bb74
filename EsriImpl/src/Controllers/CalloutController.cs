/*
 * Tracks the single callout on the map as a feature plus the tooltip element built for it.
 * ShowCallout always clears the previous callout first, then fills both properties only when the
 * layer defines a tooltip.
 */
using Dranetia.Phoenix.Common;
using Esri.ArcGISRuntime.Data;
using EsriImpl.Models;
using System.Windows;

namespace EsriImpl.Controllers
{
    public class CalloutController : NotifyPropertyChangedBase
    {
        private Feature _selectedFeature;
        private UIElement _ui;

        public Feature SelectedFeature
        {
            get { return _selectedFeature; }
            internal set { Set(ref _selectedFeature, value); }
        }

        public UIElement UI
        {
            get { return _ui; }
            internal set { Set(ref _ui, value); }
        }

        public void ShowCallout(Feature feature, IEsriLayer layer)
        {
            // Clearing first means a layer without a tooltip definition leaves no stale callout
            // from an earlier feature.
            DismissCallout();
            if (!layer.HasToolTipDefinition)
                return;

            SelectedFeature = feature;
            UI = layer.GetToolTip(feature);
        }

        public void DismissCallout()
        {
            SelectedFeature = null;
            UI = null;
        }
    }
}
