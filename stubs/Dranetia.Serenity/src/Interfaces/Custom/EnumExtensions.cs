// Stand-in for the video server's client SDK (Dranetia.Serenity): layout types as the layout IDs of the server's
// cell grid definitions, and back; the saved window states.
namespace Dranetia.Serenity.Interfaces.Custom
{
    using System;
    using Dranetia.Serenity.Resources.Custom;

    public static class EnumExtensions
    {
        /// <summary>The layout ID of the layout type: its name.</summary>
        public static string ToLayoutTypeString(this LayoutType layoutType) => layoutType.ToString();

        /// <summary>The layout type of a layout ID, in any case; an unknown ID gives <see cref="LayoutType.OneUp"/>.</summary>
        public static LayoutType ToLayoutType(this string layoutId) =>
            Enum.TryParse(layoutId, true, out LayoutType layoutType) ? layoutType : LayoutType.OneUp;

        public static System.Windows.WindowState ToSystemWindowState(this WindowState state) => (System.Windows.WindowState)(int)state;

        public static WindowState ToDranetiaWindowState(this System.Windows.WindowState state) => (WindowState)(int)state;
    }
}
