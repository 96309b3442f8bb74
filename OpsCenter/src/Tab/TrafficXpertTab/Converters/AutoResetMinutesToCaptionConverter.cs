using Dranetia.Phoenix.Common.Converters;

namespace Dranetia.Phoenix.UI.Tab.TrafficXpertTab.Converters
{
    /// <summary>
    /// Converts Minutes Integer into Human Readable String.  i.e., 120 into '2 Hour(s)'
    /// </summary>
    public class AutoResetMinutesToCaptionConverter : MinutesToCaptionConverter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AutoResetMinutesToCaptionConverter()
        {
        }
    }
}
