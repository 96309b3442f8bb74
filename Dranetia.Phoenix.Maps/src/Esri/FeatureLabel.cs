using Esri.ArcGISRuntime.Mapping;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Serenity.Interfaces.Custom;
using System.Windows.Media;

namespace Dranetia.Phoenix.Maps.Esri
{
    /// <summary>
    /// Builds the label definition that shows a feature attribute above map features.
    /// </summary>
    public class FeatureLabel
    {
        private readonly ISerMapSettings _settings;

        /// <summary>
        /// Constructs a new <see cref="FeatureLabel"/> for the passed attribute
        /// </summary>
        /// <param name="settings">The map settings holding the label color</param>
        /// <param name="attributeName">The name of the feature attribute to display</param>
        public FeatureLabel(ISerMapSettings settings, string attributeName)
        {
            _settings = settings;
            Definition = MakeDefinition(attributeName);
        }

        /// <summary>
        /// Gets the label definition
        /// </summary>
        public LabelDefinition Definition { get; }

        /// <summary>
        /// Creates the label definition for the passed attribute, using the camera number color of the settings
        /// </summary>
        /// <param name="attributeName">The name of the feature attribute to display</param>
        /// <returns>The label definition</returns>
        protected LabelDefinition MakeDefinition(string attributeName)
        {
            // CameraNumberColor is read as a packed ABGR value, and its channels are written into
            // the label symbol color as [R,G,B,A].
            Color color = ColorExtensions.UnpackABGR(_settings.CameraNumberColor);

            // Braces are doubled because of string.Format. attributeName is inserted raw into the
            // label expression, so a name containing a quote would break the JSON.
            return LabelDefinition.FromJson(string.Format(@"
                {{
                  ""labelExpressionInfo"": {{
                    ""expression"": ""return $feature[\""{0}\""];""
                  }},
                  ""labelPlacement"": ""esriServerPointLabelPlacementAboveCenter"",
                  ""symbol"": {{
                    ""color"": [{1},{2},{3},{4}],
                    ""font"": {{
                        ""size"": 18,
                        ""weight"": ""bold""
                    }},
                    ""type"": ""esriTS""
                  }}
                }}", attributeName, color.R, color.G, color.B, color.A));
        }
    }
}
