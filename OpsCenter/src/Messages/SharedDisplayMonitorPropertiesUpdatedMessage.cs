using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// Message for shared display monitor properties updates.
    /// </summary>
    public class SharedDisplayMonitorPropertiesUpdatedMessage : MessageBase
    {
        /// <summary>
        /// All three values are never null after construction, so receivers can bind or compare
        /// them without null checks.
        /// </summary>
        public string SharedDisplayName { get; private set; }
        public string SharedDisplayNumber { get; private set; }
        public string TabName { get; private set; }

        /// <summary>
        /// Constructor for shared display monitor properties updated message
        /// </summary>
        /// <param name="sharedDisplayName">New shared display name.</param>
        /// <param name="sharedDisplayNumber">New shared display number.</param>
        /// <param name="tabName">New tab (view) name.</param>
        public SharedDisplayMonitorPropertiesUpdatedMessage(string sharedDisplayName, 
			string sharedDisplayNumber,
			string tabName)
        {
            // Null inputs become empty strings, so a null name and an empty name look the same to
            // receivers.
            this.SharedDisplayName = sharedDisplayName ?? "";
            this.SharedDisplayNumber = sharedDisplayNumber ?? "";
            this.TabName = tabName ?? "";
        }

    }
}
