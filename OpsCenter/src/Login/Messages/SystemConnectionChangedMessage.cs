using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.UI.Login.Messages
{
    /// <summary>
    /// Message sent when a system connection status changed.  It contains both the connected and disconnected systems, if they are not null.
    /// </summary>
    public class SystemConnectionChangedMessage : GalaSoft.MvvmLight.Messaging.MessageBase
    {
        /// <summary>
        /// Gets or sets the connected system.
        /// </summary>
        public SystemModel ConnectedSystem { get; set; }

        /// <summary>
        /// Gets or sets the disconnected system.
        /// </summary>
        public SystemModel DisconnectedSystem { get; set; }

        /// <summary>
        /// Gets or sets the modified system
        /// </summary>
        public SystemModel ModifiedSystem { get; set; }

        /// <summary>
        /// Gets info.
        /// </summary>
        /// <returns>
        /// Info
        /// </returns>
        public override string ToString()
        {
            string s;
            // Only one system is reported, checked in the order connected, disconnected, modified;
            // a message that sets more than one shows only the first found.
            if (this.ConnectedSystem != null)
            {
                s = string.Format("Connected-System={0}, Status={1}", this.ConnectedSystem.Name,
                    this.ConnectedSystem.ConnectionStatus);
            }

            else if (this.DisconnectedSystem != null)
            {
                s = string.Format("Disconnected-System={0}, Status={1}", this.DisconnectedSystem.Name,
                    this.DisconnectedSystem.ConnectionStatus);
            }
            else if (this.ModifiedSystem != null)
            {
                s = string.Format("Modified-System={0}, Status={1}", this.ModifiedSystem.Name,
                    this.ModifiedSystem.ConnectionStatus);
            }
            else
            {
                // Reached when all three systems are null, giving "No SystemModel".
                s = string.Format("No {0}", "SystemModel");
            }

            return string.Format("{0}: {1}", "SystemConnectionChangedMessage", s);
        }
    }
}
