namespace elnoVex
{
    using System;
    using System.Collections.Generic;
    using System.Net;

    using Common;

    /// <summary>
    /// The library's entry: hands out one connection per decoder unit, all reporting through one event broadcaster, and
    /// ends them together in <see cref="Destruct"/>.
    /// </summary>
    public class Tucson
    {
        private readonly TucsonEventInterface _owner;
        private readonly LoggerUtil _logger;
        private readonly TombstoneEventBroadcaster _broadcaster;
        private readonly List<Tombstone> _tombstones = new List<Tombstone>();

        public Tucson(TucsonEventInterface owner, LoggerUtil logger)
        {
            this._owner = owner;
            this._logger = logger;
            this._broadcaster = new TombstoneEventBroadcaster(logger);
            LoggerSingleton.Logger = logger ?? LoggerSingleton.Logger;
        }

        /// <summary>A unit at this address, not yet connected: the caller connects, registers and locks it.</summary>
        public TombstoneInterface AddTombstone(IPEndPoint dest, LoggerUtil logger)
        {
            var tombstone = new Tombstone(this._broadcaster, dest, logger ?? this._logger);
            lock (this._tombstones)
            {
                this._tombstones.Add(tombstone);
            }

            this._owner?.OnDiscovered(tombstone);
            return tombstone;
        }

        public void RemoveTombstone(TombstoneInterface tombstoneInterface)
        {
            var tombstone = tombstoneInterface as Tombstone;
            lock (this._tombstones)
            {
                if (tombstone == null || !this._tombstones.Remove(tombstone))
                {
                    return;
                }
            }

            tombstone.Stop();
        }

        /// <summary>Stops every unit still held and the broadcaster.</summary>
        public void Destruct()
        {
            Tombstone[] all;
            lock (this._tombstones)
            {
                all = this._tombstones.ToArray();
                this._tombstones.Clear();
            }

            foreach (var tombstone in all)
            {
                try
                {
                    tombstone.Stop();
                }
                catch (Exception e)
                {
                    this._owner?.OnError($"Stopping {tombstone.RemoteEndPoint} failed: {e.Message}");
                }
            }

            this._broadcaster.Dispose();
        }
    }
}
