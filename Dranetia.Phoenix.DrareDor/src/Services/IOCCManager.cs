using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.NamedPipes;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Local storage for all on-screen-controls data
    /// </summary>
    public interface IOCCManager
    {
        /// <summary>
        /// Last device-open request received from the on-screen controls, kept for a view to pick
        /// up later.
        /// </summary>
        OpenDeviceRequest OpenDeviceRequest { get; set; }

        /// <summary>
        ///  Sends message to destination for the specified time
        /// </summary>
        /// <param name="msg">Message</param>
        /// <param name="timeoutInMilliseconds">Timeout in miiliseconds</param>
        Task<bool> SendMessage<TMessage>(TMessage msg, int timeoutInMilliseconds = 5000) where TMessage : NamedPipesMessage;

        /// <summary>
        /// Register to receive messages of a specified type.
        /// </summary>
        /// <typeparam name="TMessage">Type of the message expected</typeparam>
        /// <param name="recipient">Message receiver</param>
        /// <param name="action">Action after sucessful message receiving</param>
        void RegisterForMessages<TMessage>(object recipient, Action<TMessage> action) where TMessage : NamedPipesMessage;

        /// <summary>
        /// The current view model class wants to stop receiving all messages.  
        /// This is essential to remove memory leaks.
        /// </summary>
        void UnregisterForMessages(object recipient);

        /// <summary>
        /// Used only for testing purposes
        /// Simulates receiving message
        /// </summary>
        /// <param name="msg">Message</param>
        void TestMessageReceived(NamedPipesMessage msg);
    }
}
