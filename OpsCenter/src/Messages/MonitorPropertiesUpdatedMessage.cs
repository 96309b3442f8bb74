using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// A message containing updated information for a monitor when shared 
    /// display details are changed in settings page.
    /// </summary>
    public class MonitorPropertiesUpdatedMessage : MessageBase
    {
        public MonitorPropertiesUpdatedMessage(string sharedDisplayName, string sharedDisplayNumber, string tabName)
        {
            // Nulls become empty strings, so receivers never see null in these properties.
            SharedDisplayName = sharedDisplayName ?? "";
            SharedDisplayNumber = sharedDisplayNumber ?? "";
            TabName = tabName ?? "";
        }

        /// <summary>
        /// Shared display name for monitor.
        /// </summary>
        public string SharedDisplayName { get; private set; }

        /// <summary>
        /// Shared display number for monitor.
        /// </summary>
        public string SharedDisplayNumber { get; private set; }

        /// <summary>
        /// Tab name from Serenity ISerWindow object.
        /// </summary>
        public string TabName { get; private set; }
    }
}
