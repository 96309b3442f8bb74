// Stand-in for the video server's client SDK (Dranetia.Serenity): conversions of the layout and window enums.
namespace Dranetia.Serenity.Interfaces.Custom
{
    using System;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Resources.Custom;

    public static class EnumExtensions
    {
        /// <summary>The id of the cell grid definition that a tab's layout names.</summary>
        public static string ToLayoutTypeString(this LayoutType layoutType) => layoutType.ToString();

        /// <summary>The cell layout that a layout id names (the default layout for an id that names none).</summary>
        public static CellLayout ToCellLayout(this string layoutId) =>
            Enum.TryParse(layoutId, true, out CellLayout layout) ? layout : default(CellLayout);

        public static System.Windows.WindowState ToSystemWindowState(this WindowState state) => (System.Windows.WindowState)(int)state;

        public static WindowState ToDranetiaWindowState(this System.Windows.WindowState state) => (WindowState)(int)state;
    }
}
