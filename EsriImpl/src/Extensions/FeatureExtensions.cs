/*
 * Extension helpers that classify a feature by looking for substrings in the VXCAMERATYPE
 * attribute. They also read integer attributes and detect features that carry the mapper's id
 * field. IsCalloutCompatible combines these checks to decide whether a feature gets a callout. A
 * classifier returns false when the attribute is missing, null, empty or whitespace.
 */
using Common.Extensions;
using Esri.ArcGISRuntime.Data;
using EsriImpl.Mappers;

namespace EsriImpl.Extensions
{
    public static class FeatureExtensions
    {
        /// <summary>
        /// The value is read as a string and parsed, so any value that does not parse as an int
        /// gives -1. For example, "12" gives 12 and "abc" gives -1.
        /// </summary>
        public static int GetIntegerAttribute(this Feature feature, string attributeName)
        {
            if (!int.TryParse(feature.Attributes.GetValue<string>(attributeName), out var value))
                return -1;

            return value;
        }

        public static bool IsCamera(this Feature feature)
        {
            var result = false;

            if (!feature.Attributes.ContainsKey("VXCAMERATYPE"))
                return result;

            var cameraType = feature.GetAttributeValue("VXCAMERATYPE")?.ToString();
            if (string.IsNullOrWhiteSpace(cameraType))
                return result;

            // These checks are case-sensitive substring matches, so "PTZ_DOME" counts as a camera
            // but "ptz" does not.
            result = result || cameraType.Contains("FIXED");
            result = result || cameraType.Contains("PTZ");
            result = result || cameraType.Contains("IMMERSIVE");

            return result;
        }

        public static bool IsDrawing(this Feature feature)
        {
            var result = false;

            if (!feature.Attributes.ContainsKey("VXCAMERATYPE"))
                return result;

            var cameraType = feature.GetAttributeValue("VXCAMERATYPE")?.ToString();
            if (string.IsNullOrWhiteSpace(cameraType))
                return result;

            result = result || cameraType.Contains("DRAWING");

            return result;
        }

        public static bool IsAccessPoint(this Feature feature)
        {
            var result = false;

            if (!feature.Attributes.ContainsKey("VXCAMERATYPE"))
                return result;

            var cameraType = feature.GetAttributeValue("VXCAMERATYPE")?.ToString();
            if (string.IsNullOrWhiteSpace(cameraType))
                return result;

            // Lowercasing first makes "Door", "DOOR" and "FrontDoor" all match.
            result = result || cameraType.ToLower().Contains("door");

            return result;
        }

        public static bool IsAlarmInput(this Feature feature)
        {
            var result = false;

            if (!feature.Attributes.ContainsKey("VXCAMERATYPE"))
                return result;

            var cameraType = feature.GetAttributeValue("VXCAMERATYPE")?.ToString();
            if (string.IsNullOrWhiteSpace(cameraType))
                return result;

            // Either word matches in any letter case, so "FireAlarm" and "ALARM" both count.
            result = result || cameraType.ToLower().Contains("alarm") || cameraType.ToLower().Contains("fire");

            return result;
        }

        public static bool IsTplFeature(this Feature feature)
        {
            // Only the presence of the id field's key is checked, not its value.
            return feature.Attributes.ContainsKey(EsriFeatureMapper._idField.Name);
        }

        public static bool IsCalloutCompatible(this Feature feature)
        {
            // The checks short-circuit from left to right, so later checks run only when earlier
            // ones fail.
            return IsCamera(feature) || IsDrawing(feature) || IsTplFeature(feature) || IsAccessPoint(feature) || IsAlarmInput(feature);
        }
    }
}
