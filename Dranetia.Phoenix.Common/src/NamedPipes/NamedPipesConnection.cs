using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.NamedPipes
{
    /// <summary>
    /// One end of the pipe between the client (server end) and the toolbox (client end): it (re)connects in the
    /// background, reads message lines and hands them on, and writes messages.
    /// </summary>
    public abstract class NamedPipesConnection : NamedPipesManagerBase
    {
        private CancellationTokenSource _stop;
        private PipeStream _pipe;
        private StreamWriter _writer;
        private readonly SemaphoreSlim _writeLock = new SemaphoreSlim(1, 1);

        public bool IsConnected => _pipe?.IsConnected ?? false;

        public void Start(string pipeName)
        {
            Stop();
            _stop = new CancellationTokenSource();
            CancellationToken token = _stop.Token;
            Task.Run(() => RunAsync(pipeName, token));
        }

        public void Stop()
        {
            _stop?.Cancel();
            _stop = null;
            Close();
        }

        /// <summary>Writes the message; false when no peer is connected or the write does not finish in time.</summary>
        public async Task<bool> SendMessage<TMessage>(TMessage msg, int timeoutInMilliseconds = 5000) where TMessage : NamedPipesMessage
        {
            if (!IsConnected || !await _writeLock.WaitAsync(timeoutInMilliseconds).ConfigureAwait(false))
            {
                return false;
            }
            try
            {
                Task write = _writer.WriteLineAsync(msg.ToLine());
                if (await Task.WhenAny(write, Task.Delay(timeoutInMilliseconds)).ConfigureAwait(false) != write)
                {
                    return false;
                }
                await write.ConfigureAwait(false);
                await _writer.FlushAsync().ConfigureAwait(false);
                return true;
            }
            catch (IOException ex)
            {
                Log.DebugException("Named pipe write failed", ex);
                return false;
            }
            finally
            {
                _writeLock.Release();
            }
        }

        /// <summary>Opens this end of the pipe and waits for the other end.</summary>
        protected abstract Task<PipeStream> ConnectAsync(string pipeName, CancellationToken token);

        private async Task RunAsync(string pipeName, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    _pipe = await ConnectAsync(pipeName, token).ConfigureAwait(false);
                    _writer = new StreamWriter(_pipe, new UTF8Encoding(false)) { AutoFlush = false };
                    string connectionId = Guid.NewGuid().ToString();
                    using (var reader = new StreamReader(_pipe, Encoding.UTF8))
                    {
                        string line;
                        while (!token.IsCancellationRequested && (line = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
                        {
                            NamedPipesMessage message = NamedPipesMessage.FromLine(line);
                            if (message != null)
                            {
                                message.ConnectionID = connectionId;
                                NotifyOfMessage(message);
                            }
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    Log.DebugException("Named pipe " + pipeName + " failed", ex);
                    await Task.Delay(1000).ConfigureAwait(false);
                }
                finally
                {
                    Close();
                }
            }
        }

        private void Close()
        {
            try
            {
                _pipe?.Dispose();
            }
            catch (IOException)
            {
            }
            _pipe = null;
        }
    }
}
