using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Dranetia.Phoenix.UI.Tucson.Tests")]
