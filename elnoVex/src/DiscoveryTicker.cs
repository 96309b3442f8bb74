/*
 * Works through a queue of pending Tombstone objects, handling one per Tick call. Each tick first
 * raises a tick notification, then offers the front of the queue to the discovery handler and
 * removes it. A Tombstone is stopped if no handler is attached or the handler returns false.
 * OnStop stops and discards whatever is still queued, and both paths lock the queue.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Net;
using elnoVex;
using elnoVex.Common;

#endregion

namespace elnoVex
{
    #region Delegates

    /// <summary>
    /// Tick ignores the return value of this handler.
    /// </summary>
    internal delegate bool TombstoneDiscoverTickEvt();
    /// <summary>
    /// Returning false makes Tick stop the offered Tombstone before it is removed.
    /// </summary>
    internal delegate bool TombstoneDiscovered( Tombstone ts );

    /// <summary>
    /// A timer that fires off request for new lights at 
    /// specified intervals.
    /// </summary>
    internal class DiscoveryTicker : ThreadTicker
    {
        #region Public Events


        public event TombstoneDiscovered DiscoverEvent;

        public event TombstoneDiscoverTickEvt DiscoverTickEvent;

        #endregion

        #region Constructors and Destructors

        public DiscoveryTicker( TimeSpan ts, object context )
            :
                base( ts, context )
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Always returns true, whether or not a Tombstone was handled.
        /// </summary>
        public override bool Tick( object context )
        {
            if ( DiscoverTickEvent != null )
            {
                DiscoverTickEvent();
            }

            // Locked because OnStop drains the same list, possibly from another thread.
            lock ( _futureTombstoneList )
            {
                if ( _futureTombstoneList.Count > 0 )
                {
                    if ( DiscoverEvent != null )
                    {
                        if ( !DiscoverEvent( _futureTombstoneList[ 0 ] ) )
                        {
                            // Stop Current Tombstone, and will launch next tombstone
                            _futureTombstoneList[ 0 ].Stop();
                        }

                    }
                    else
                    {
                        // Stop Current Tombstone, and will launch next tombstone
                        _futureTombstoneList[ 0 ].Stop();
                    }


                    // Removed whether it was accepted or stopped, so the next tick offers the
                    // following entry.
                    _futureTombstoneList.RemoveAt( 0 );
                }
            }

            return true;

        }

        public override void OnStart( object context )
        {
        }

        public override void OnStop( object context )
        {
            lock ( _futureTombstoneList )
            {
                // Empties from the front: each RemoveAt shifts the rest down, so index 0 is always
                // the next one to stop.
                while ( _futureTombstoneList.Count > 0 )
                {
                    _futureTombstoneList[ 0 ].Stop();
                    _futureTombstoneList.RemoveAt( 0 );
                }

            }
        }
        #endregion

        #region Private Methods

        public void AddTombstone( IPEndPoint dest, LoggerUtil logger )
        {
        }
        #endregion

        // Use in this class
        List<Tombstone> _futureTombstoneList = new List<Tombstone>();
    }
}
#endregion
