namespace elnoVex.Common
{
    using System;
    using System.Threading;

    /// <summary>Calls <see cref="Tick"/> on a thread of its own at a fixed interval until stopped or a tick returns false.</summary>
    public abstract class ThreadTicker
    {
        private readonly TimeSpan _interval;
        private readonly object _context;
        private readonly ManualResetEvent _stop = new ManualResetEvent(false);
        private Thread _thread;

        protected ThreadTicker(TimeSpan interval, object context)
        {
            this._interval = interval;
            this._context = context;
        }

        public abstract bool Tick(object context);

        public virtual void OnStart(object context)
        {
        }

        public virtual void OnStop(object context)
        {
        }

        public void Start()
        {
            this._stop.Reset();
            this._thread = new Thread(() =>
            {
                this.OnStart(this._context);
                while (!this._stop.WaitOne(this._interval) && this.Tick(this._context))
                {
                }

                this.OnStop(this._context);
            }) { IsBackground = true };
            this._thread.Start();
        }

        public void Stop()
        {
            this._stop.Set();
            this._thread?.Join();
        }
    }

    /// <summary>Formatting helpers of the log.</summary>
    public static class Tools
    {
        public static string ByteArrayToHexString(byte[] data, int offset, int length) =>
            data == null ? string.Empty : BitConverter.ToString(data, offset, length).Replace("-", " ");
    }
}
