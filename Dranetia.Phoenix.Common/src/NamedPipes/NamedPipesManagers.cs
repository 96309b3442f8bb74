using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.Common.NamedPipes
{
    public interface INamedPipesClientManager
    {
        bool IsConnected { get; }

        void Start(string pipeName);

        void Stop();

        Task<bool> SendMessage<TMessage>(TMessage msg, int timeoutInMilliseconds = 5000) where TMessage : NamedPipesMessage;

        void RegisterForMessages<TMessage>(object recipient, System.Action<TMessage> action) where TMessage : NamedPipesMessage;

        void UnregisterForMessages(object recipient);
    }

    public interface INamedPipesServerManager : INamedPipesClientManager
    {
    }

    /// <summary>The toolbox's end: connects to the pipe that the client serves.</summary>
    public class NamedPipesClientManager : NamedPipesConnection, INamedPipesClientManager
    {
        protected override async Task<PipeStream> ConnectAsync(string pipeName, CancellationToken token)
        {
            var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
            await pipe.ConnectAsync(token).ConfigureAwait(false);
            return pipe;
        }
    }

    /// <summary>The client's end: serves the pipe and waits for the toolbox to connect.</summary>
    public class NamedPipesServerManager : NamedPipesConnection, INamedPipesServerManager
    {
        protected override async Task<PipeStream> ConnectAsync(string pipeName, CancellationToken token)
        {
            var pipe = new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            await pipe.WaitForConnectionAsync(token).ConfigureAwait(false);
            return pipe;
        }
    }
}
