using System.Runtime.CompilerServices;
using System.Windows;

// The playlist's template is in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

// The player's tests fill its container as its start does (Bootstrapper).
[assembly: InternalsVisibleTo("Dranetia.Phoenix.ExportPlayer.Tests")]
