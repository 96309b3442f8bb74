using System.Runtime.CompilerServices;

// The joystick process is internal; its tests live in VxMap.UI.Tests.
[assembly: InternalsVisibleTo("VxMap.UI.Tests")]
