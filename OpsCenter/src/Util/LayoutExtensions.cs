/*
 * Decides whether a layout may be used: a null layout is refused, a null or empty allow-list means
 * no restriction so every non-null layout passes, and otherwise the layout's ID must appear in the
 * list.
 */
using System.Collections.Generic;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Util
{
    public static class LayoutExtensions
    {
        public static bool CheckIfAccessable(this ISerCellGridDefinition layout, List<string> accessableLayouts)
        {
            if (layout == null)
            {
                return false;
            }
            if (accessableLayouts == null
                || accessableLayouts.Count == 0
                || accessableLayouts.Contains(layout.ID))
            {
                return true;
            }
            return false;
        }
    }
}
