using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Three overloads differ only in the callback shape; each returns an IDisposable that must be
    /// kept and disposed to stop listening.
    /// </summary>
    public interface ISerenityEventService
    {
        /// <summary>
        /// Passes all SER events with the requested situations-of-interest to the callback.
        /// </summary>
        /// <param name="situationsOfInterest">The list of situation types to look for</param>
        /// <param name="onEventAgnostic">Called for every event of the requested situation-types.</param>
        /// <param name="onConnected">callback called when the event listener has established a connection (in connected state)</param>
        /// <returns>The IDisposable to make it stop</returns>
        IDisposable ListenForEvents(ISet<string> situationsOfInterest, Action onEventAgnostic, Action onConnected = null);

        /// <summary>
        /// Passes each SER event (with one of the provided situation-types) to the event notification callback.
        /// </summary>
        /// <param name="situationsOfInterest">The list of situation types to look for</param>
        /// <param name="onEvent">Called for each SER event</param>
        /// <param name="onConnected">callback called when the event listener has established a connection (in connected state)</param>
        IDisposable ListenForEvents(ISet<string> situationsOfInterest, Action<ISerEvent> onEvent, Action onConnected = null);

        /// <summary>
        /// Passes each SER event (with one of the provided situation-types) to the event notification callback.
        /// </summary>
        /// <param name="situationsOfInterest">The list of situation types to look for</param>
        /// <param name="onEventAsync">Called for each SER event</param>
        /// <param name="onConnected">callback called when the event listener has established a connection (in connected state)</param>
        IDisposable ListenForEvents(ISet<string> situationsOfInterest, Func<ISerEvent, Task> onEventAsync, Action onConnected = null);
    }
}
