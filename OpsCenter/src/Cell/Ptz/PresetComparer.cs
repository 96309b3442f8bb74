using System;
using System.Collections.Generic;
using System.Globalization;
using Dranetia.Phoenix.Interfaces.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// Orders a camera's presets and patterns for the context menu: by number where both ids are numbers, else by
    /// name; presets that differ never compare equal, so a sorted set keeps them all.
    /// </summary>
    public class PresetComparer : IComparer<IPreset>
    {
        public int Compare(IPreset x, IPreset y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null || y == null)
            {
                return x == null ? -1 : 1;
            }
            if (int.TryParse(x.Id, NumberStyles.Integer, CultureInfo.InvariantCulture, out int xNumber)
                && int.TryParse(y.Id, NumberStyles.Integer, CultureInfo.InvariantCulture, out int yNumber)
                && xNumber != yNumber)
            {
                return xNumber.CompareTo(yNumber);
            }
            int byName = string.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase);
            return byName != 0 ? byName : string.CompareOrdinal(x.Id, y.Id);
        }
    }
}
