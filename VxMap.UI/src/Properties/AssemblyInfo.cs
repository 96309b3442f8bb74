using System.Runtime.CompilerServices;
using System.Windows;

// The raster map's template is in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

// The joystick process is internal; its tests live in VxMap.UI.Tests.
[assembly: InternalsVisibleTo("VxMap.UI.Tests")]
