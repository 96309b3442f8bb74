// Stand-in for the video server's client SDK (Dranetia.Serenity): the cell layouts as the server's strings (the enum
// member names).
namespace Dranetia.Serenity.Enums
{
    using System;

    public static class CellLayoutExtensions
    {
        public static string ToString(CellLayout layout) => layout.ToString();

        /// <summary>The layout a string names; an unknown one is a single cell.</summary>
        public static CellLayout ToCellLayout(this string layout) =>
            Enum.TryParse(layout, true, out CellLayout value) ? value : CellLayout.Single;

        /// <summary>The layout type of the same name, the 2x2 and 3x3 grids' as their IDs (<see cref="Interfaces.Custom.LayoutType.OneUp"/>
        /// for an unknown one).</summary>
        public static Interfaces.Custom.LayoutType ToLayoutType(this CellLayout layout) =>
            Interfaces.Custom.EnumExtensions.ToLayoutType(layout == CellLayout.Layout2x2 ? nameof(CellLayout.FOUR)
                : layout == CellLayout.Quad3X3 ? nameof(CellLayout.NINE) : layout.ToString());
    }
}
