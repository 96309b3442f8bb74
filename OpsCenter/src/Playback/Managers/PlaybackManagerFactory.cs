/*
 * Creates playback managers for callers: keyed synchronized managers are built on first request
 * and cached, while single-cell managers are built fresh on every call. For a new key, the
 * requested type decides which manager class and scrubber view model to build. The manager is then
 * given its key and stored, and later calls with that key return the stored instance. UnRegister
 * drops a key so that the next request builds a new manager.
 */
using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.UI.Core.Components.TimelineControl;
using Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    public class PlaybackManagerFactory : IPlaybackManagerFactory
    {
        /// <summary>
        /// Cache of keyed managers; an entry stays until UnRegister removes it.
        /// </summary>
        private readonly Dictionary<string, ISyncPlaybackManager> _playbackManagerDictionary;
        private readonly IBookmarkManager _bookmarkManager;
        private readonly IClipManager _clipManager;
        private readonly IDispatcher _dispatcher;
        private readonly IUserPreferencesProvider _userPreferencesProvider;
        private readonly ISchedulerFactory _schedulerFactory;

        public PlaybackManagerFactory(IBookmarkManager bookmarkManager, IClipManager clipManager, IDispatcher dispatcher, IUserPreferencesProvider userPreferencesProvider, ISchedulerFactory schedulerFactory)
        {
            _playbackManagerDictionary = new Dictionary<string, ISyncPlaybackManager>();
            _bookmarkManager = bookmarkManager;
            _clipManager = clipManager;
            _dispatcher = dispatcher;
            _userPreferencesProvider = userPreferencesProvider;
            _schedulerFactory = schedulerFactory;
        }        

        public ISyncPlaybackManager Get(string key, PlaybackManagerType type)
        {
            // The type is used only on the first request for a key: Get("a", INVESTIGATION) after
            // Get("a", SYNC_PLAYBACK) returns the existing sync manager.
            if (!_playbackManagerDictionary.ContainsKey(key))
            {
                ISyncPlaybackManager playbackManager;
                switch (type)
                {
                    case PlaybackManagerType.SYNC_PLAYBACK:
                        // Sync playback uses the V2 scrubber built from bookmark, clip, dispatcher
                        // and preference services, while investigation and retrim use the older
                        // timeline scrubber built from preferences alone.
                        playbackManager = new SyncPlaybackManager(new PlaybackScrubberV2ViewModel(_bookmarkManager, _clipManager, _dispatcher, _userPreferencesProvider, true), _clipManager, _schedulerFactory);
                        break;
                    case PlaybackManagerType.INVESTIGATION:
                        playbackManager = new InvestigationSyncPlaybackManager(new TimelineScrubberOldViewModel(_userPreferencesProvider), _clipManager,_schedulerFactory);
                        break;
                    case PlaybackManagerType.RETRIM:
                        playbackManager = new RetrimSyncPlaybackManager(new TimelineScrubberOldViewModel(_userPreferencesProvider), _clipManager, _schedulerFactory);
                        break;
                    default:
                        // The throw comes before anything is cached, so a later call with a
                        // supported type can still create the entry.
                        throw new ArgumentException("PlaybackManagerType not supported.");
                }

                playbackManager.Key = key;
                _playbackManagerDictionary.Add(key, playbackManager);
            }
            return _playbackManagerDictionary[key];
        }

        /// <summary>
        /// A missing key is ignored, and the removed manager is not disposed here.
        /// </summary>
        public void UnRegister(string key)
        {
            if (_playbackManagerDictionary.ContainsKey(key))
            {
                _playbackManagerDictionary.Remove(key);
            }
        }

        /// <summary>
        /// Nothing is cached here: each call builds a new manager and scrubber for the cell, and
        /// only SYNC_PLAYBACK is accepted.
        /// </summary>
        public IPlaybackManager Get(ICanDoPlayback cell, PlaybackManagerType type)
        {
            switch (type)
            {
                case PlaybackManagerType.SYNC_PLAYBACK:
                    return new SingleCellPlaybackManager(cell, new PlaybackScrubberV2ViewModel(_bookmarkManager, _clipManager, _dispatcher, _userPreferencesProvider, true), _schedulerFactory);
                default:
                    throw new ArgumentException(string.Format("{0} not supported.", nameof(PlaybackManagerType)), nameof(type));
            }
        }
    }
}
