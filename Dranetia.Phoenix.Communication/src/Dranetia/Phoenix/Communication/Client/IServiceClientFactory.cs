/*
 * Abstraction for running a call against a service contract of type S, either synchronously or as
 * an awaited task, without the caller managing the channel.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.Communication.Client
{
    /// <summary>
    /// S is the service contract interface; implementations decide which endpoint the channel
    /// connects to.
    /// </summary>
    public interface IServiceClientFactory<S>
    {
        /// <summary>
        /// This method runs the passed-in <see cref="Func{T, TResult}"/> and executes whatever
        /// service call is defined in the function.
        /// </summary>
        /// <typeparam name="T">Return Type</typeparam>
        /// <param name="func">Function to run against the service</param>
        T Run<T>(Func<S, T> func);

        /// <summary>
        /// Awaitable version of <see cref="Run{T}"/>.
        /// </summary>
        /// <typeparam name="T">The return type</typeparam>
        /// <param name="func">The function to run</param>
        Task<T> RunAsync<T>(Func<S, Task<T>> func);
    }
}
