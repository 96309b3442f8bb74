namespace elnoVex.Common
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;


    /// <summary>
    /// A TCP connection to a unit, run by a thread of its own: connects (and connects again after a loss until
    /// <see cref="Stop"/>), hands received bytes to <see cref="DataEvent"/>, and raises the heartbeat every half second
    /// while connected, so its owner can keep the link alive.
    /// </summary>
    public class SocketEvents
    {
        private static readonly TimeSpan HeartbeatPeriod = TimeSpan.FromMilliseconds(500);
        private static readonly TimeSpan ReconnectDelay = TimeSpan.FromSeconds(2);

        private readonly IPEndPoint _remote;
        private readonly IPEndPoint _local;
        private readonly SocketType _socketType;
        private readonly int _bufferSize;
        private readonly LoggerUtil _logger;
        private readonly object _context;
        private readonly ManualResetEvent _stopped = new ManualResetEvent(false);
        private Socket _socket;
        private NetworkStream _stream;
        private Thread _thread;

        public SocketEvents(IPEndPoint remote, IPEndPoint local, SocketType socketType, int bufferSize, LoggerUtil logger, object context)
        {
            this._remote = remote;
            this._local = local;
            this._socketType = socketType;
            this._bufferSize = bufferSize;
            this._logger = logger;
            this._context = context;
        }

        public event SocketDataArrivedEvent DataEvent;
        public event SocketError SocketErrorEvent;
        public event SocketIdle SocketIdleEvent;
        public event SocketMessage SocketMessageEvent;
        public event SocketHeartbeat SocketHeartbeatEvent;
        public event SocketConnectEvent ConnectEvent;
        public event SocketDisconnectEvent DisconnectEvent;

        public bool IsConnected => this._stream != null;

        /// <summary>Where commands are written; null while not connected.</summary>
        public Stream OutputStream => this._stream;

        /// <summary>Starts the connection thread; the outcome arrives as <see cref="ConnectEvent"/> or an error event.</summary>
        public bool Start()
        {
            if (this._thread != null)
            {
                return false;
            }

            this._stopped.Reset();
            this._thread = new Thread(this.Run) { IsBackground = true, Name = $"elnoVex socket {this._remote}" };
            this._thread.Start();
            return true;
        }

        public void Stop()
        {
            this._stopped.Set();
            this.DisconnectSocket();
            if (this._thread != null && this._thread != Thread.CurrentThread)
            {
                this._thread.Join(TimeSpan.FromSeconds(5));
            }

            this._thread = null;
        }

        public void SetBlockingStatus(bool blocking)
        {
            var socket = this._socket;
            if (socket != null)
            {
                try
                {
                    socket.Blocking = blocking;
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>Drops the link; the connection thread reports the loss and connects again unless stopped.</summary>
        public void OnSocketDisconnect() => this.DisconnectSocket();

        public void DisconnectSocket()
        {
            var socket = this._socket;
            if (socket != null)
            {
                try
                {
                    socket.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                }

                socket.Close();
            }
        }

        private void Run()
        {
            var buffer = new byte[this._bufferSize];
            while (!this._stopped.WaitOne(0))
            {
                if (this.Connect())
                {
                    this.Receive(buffer);
                    this._stream = null;
                    this._socket = null;
                    this.DisconnectEvent?.Invoke(this._context);
                }

                this._stopped.WaitOne(ReconnectDelay);
            }
        }

        private bool Connect()
        {
            var socket = new Socket(this._remote.AddressFamily, this._socketType, ProtocolType.Tcp);
            try
            {
                socket.Bind(this._local);
                socket.Connect(this._remote);
            }
            catch (SocketException e)
            {
                socket.Close();
                this.SocketErrorEvent?.Invoke($"Connect to {this._remote} failed: {e.SocketErrorCode}", null, 0, 0, this._context);
                return false;
            }

            this._socket = socket;
            this._stream = new NetworkStream(socket, false);
            this.SocketMessageEvent?.Invoke($"Connected to {this._remote}", null, 0, 0, this._context);
            this.ConnectEvent?.Invoke(this._context);
            return true;
        }

        private void Receive(byte[] buffer)
        {
            var socket = this._socket;
            DateTime nextHeartbeat = DateTime.UtcNow + HeartbeatPeriod;
            try
            {
                while (!this._stopped.WaitOne(0))
                {
                    if (socket.Poll(100 * 1000, SelectMode.SelectRead))
                    {
                        int read;
                        try
                        {
                            read = socket.Receive(buffer);
                        }
                        catch (SocketException e) when (e.SocketErrorCode == System.Net.Sockets.SocketError.WouldBlock)
                        {
                            continue;
                        }

                        if (read == 0)
                        {
                            return;
                        }

                        this.DataEvent?.Invoke(buffer, 0, read, this._context);
                    }
                    else
                    {
                        this.SocketIdleEvent?.Invoke(this._context);
                    }

                    if (DateTime.UtcNow >= nextHeartbeat)
                    {
                        nextHeartbeat = DateTime.UtcNow + HeartbeatPeriod;
                        this.SocketHeartbeatEvent?.Invoke(this._context);
                    }
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                this._logger?.AddInfoLogEntry($"Connection to {this._remote} ended: {e.Message}");
            }
            finally
            {
                socket.Close();
            }
        }
    }
}
