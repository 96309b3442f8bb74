/*
 * Produces the display name for a map feature's tooltip, taken from the resource info stored on
 * the feature or from a given ResourceInfo, and falling back to the localized Unknown text.
 */
using GalaSoft.MvvmLight;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Models;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using Dranetia.Phoenix.DrareDor.Services;
using Esri.ArcGISRuntime.Data;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Serenity.Interfaces;
using Newtonsoft.Json;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels
{
    public class FeatureTooltipCalloutViewModel
    {
        public FeatureTooltipCalloutViewModel(Feature feature)
        {
            // Only a feature that carries the resource-info attribute is parsed; its string value
            // is read as JSON into a ResourceInfo, and that Name is used.
            var isKnown = feature.Attributes.ContainsKey(MarkerFields.ResourceInfoField.Name);
            var unknown = DrareDorStrings.Unknown;

            if (isKnown)
            {
                var jsonString = (string)feature.GetAttributeValue(MarkerFields.ResourceInfoField);
                var resourceInfo = JsonConvert.DeserializeObject<ResourceInfo>(jsonString);
                unknown = resourceInfo.Name;
            }

            Name = unknown;
        }

        public FeatureTooltipCalloutViewModel(ResourceInfo resource)
        {
            // A null resource and a null Name both give Unknown.
            Name = resource?.Name ?? DrareDorStrings.Unknown;
        }

        public string Name { get; }
    }
}
