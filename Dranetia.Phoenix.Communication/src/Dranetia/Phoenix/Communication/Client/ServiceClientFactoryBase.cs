/*
 * Opens a fresh named-pipe channel to the endpoint a subclass supplies, runs the caller's function
 * on it, then disposes the factory.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.Communication.Client
{
    public abstract class ServiceClientFactoryBase<S> : IServiceClientFactory<S>
    {
        protected abstract EndpointAddress _namedPipeEndpoint { get; }

        public T Run<T>(Func<S, T> func)
        {
            // The factory lives only for this call, so the client passed to func must not be kept
            // or used after func returns.
            using (var pipeFactory = new ChannelFactory<S>(new NetNamedPipeBinding()))
            {
                var client = pipeFactory.CreateChannel(_namedPipeEndpoint);

                return func(client);
            }
        }

        public async Task<T> RunAsync<T>(Func<S, Task<T>> func)
        {
            using (var pipeFactory = new ChannelFactory<S>(new NetNamedPipeBinding()))
            {
                var client = pipeFactory.CreateChannel(_namedPipeEndpoint);

                // Awaiting inside the using keeps the factory open until the returned task
                // finishes.
                return await func(client);
            }
        }
    }
}
