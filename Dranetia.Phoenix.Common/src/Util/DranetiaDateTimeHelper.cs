using System;
using System.Globalization;

namespace Dranetia.Phoenix.Common.Util
{
    /// <summary>
    /// Formats dates the way lists show them: the current culture's short date and long time, empty for none.
    /// </summary>
    public class DranetiaDateTimeHelper
    {
        public string GetDateTimeString(DateTime? dateTime)
        {
            return dateTime?.ToString("G", CultureInfo.CurrentCulture) ?? string.Empty;
        }
    }
}
