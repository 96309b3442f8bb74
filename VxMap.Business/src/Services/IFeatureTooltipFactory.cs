/*
 * Builds WPF tooltip elements for a map feature, or for drawing, camera, access-point or
 * alarm-input callouts looked up by string id.
 */
using Esri.ArcGISRuntime.Data;
using System.Windows;

namespace VxMap.Business.Services
{
    public interface IFeatureTooltipFactory
    {
        FrameworkElement Get(Feature feature);
        FrameworkElement GetDrawingCalloutTooltip(string id);
        FrameworkElement GetCameraCalloutTooltip(string id);
        FrameworkElement GetAccessPointCalloutTooltip(string id);
        FrameworkElement GetAlarmInputCalloutTooltip(string id);
    }
}
