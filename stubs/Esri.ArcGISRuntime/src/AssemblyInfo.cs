// Plain stand-in for the ArcGIS Runtime: the XAML namespace under which its WPF types are named.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.esri.com/arcgis/runtime/2013", "Esri.ArcGISRuntime.UI.Controls")]
[assembly: XmlnsDefinition("http://schemas.esri.com/arcgis/runtime/2013", "Esri.ArcGISRuntime.UI")]
[assembly: XmlnsDefinition("http://schemas.esri.com/arcgis/runtime/2013", "Esri.ArcGISRuntime.Mapping")]
[assembly: XmlnsDefinition("http://schemas.esri.com/arcgis/runtime/2013", "Esri.ArcGISRuntime.Symbology")]
[assembly: XmlnsDefinition("http://schemas.esri.com/arcgis/runtime/2013", "Esri.ArcGISRuntime.Geometry")]
[assembly: XmlnsPrefix("http://schemas.esri.com/arcgis/runtime/2013", "esri")]
