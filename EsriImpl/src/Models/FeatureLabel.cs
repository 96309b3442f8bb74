/*
 * Turns a settings object and an attribute name into an ArcGIS label definition built from JSON,
 * reading the label colour and placement only once, at construction.
 */
using System.Drawing;
using Esri.ArcGISRuntime.Mapping;

namespace EsriImpl.Models
{
	public class FeatureLabel
	{
		private readonly IEsriSettings _settings;

		public FeatureLabel(IEsriSettings settings, string attributeName)
		{
			_settings = settings;
			Definition = MakeDefinition(attributeName);
		}

		public LabelDefinition Definition { get; }

		protected LabelDefinition MakeDefinition(string attributeName)
		{
			Color labelColor = _settings.LabelColor;
			// Doubled braces are literal braces in the interpolated string, so for attribute
			// "Name" the expression becomes return $feature["Name"];. minScale 500000 hides the
			// labels when the map is zoomed out past 1:500,000.
			return LabelDefinition.FromJson($@"
                {{
                  ""labelExpressionInfo"": {{
                    ""expression"": ""return $feature[\""{attributeName}\""];""
                  }},
                  ""minScale"": 500000,
                  ""labelPlacement"": ""{_settings.LabelPlacement}"",
                  ""symbol"": {{
                    ""color"": [{labelColor.R},{labelColor.G},{labelColor.B},{labelColor.A}],
                    ""font"": {{ 
                        ""size"": 18,
                        ""weight"": ""bold""
                    }},
                    ""type"": ""esriTS""
                  }}
                }}");
		}
	}
}
