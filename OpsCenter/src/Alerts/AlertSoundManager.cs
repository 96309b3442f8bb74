/*
 * Decides for each alert whether to sound a notification, and keeps repeated playback going until
 * the alert is acknowledged, snoozed or removed. Alerts with situation-type settings play their
 * configured audio file through the media player. A play count above one, or -1, registers an
 * AlertSoundModel whose wakeup timer replays the sound. Alerts without settings play the built-in
 * default sound once. Looping state is held per alert key, and the key of the alert whose file is
 * playing is remembered, so only that alert's stop can cut the sound off.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Linq;
using System.Media;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Audio;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Alerts.Models;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// Send player command based on Alert "SituationType" and other state from Ser.
    /// </summary>
    public class AlertSoundManager
    {
        //states for which we determine alert sound to stop looping
        private static readonly ReadOnlyCollection<string> _stopLoopingAckStateFilter = new ReadOnlyCollection<string>(
            new System.Collections.Generic.List<string> {
                "acked",
                "auto_acked",
                "no_ack_needed",
                "silenced"});

        private readonly IAlertsManager _alertsManager;
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly SoundPlayer _soundPlayer;
        private readonly IMediaPlayer _mediaPlayer;
        private readonly IFileIO _fileIO;

        /// <summary>
        /// Built-in sound stream shared by the SoundPlayer; it is rewound to position 0 before each
        /// play so playback restarts from the beginning.
        /// </summary>
        private System.IO.UnmanagedMemoryStream _defaultSound = Sounds.AlertSound;
        /// <summary>
        /// Alerts with replays still pending, keyed by alert.GetKey(); each entry's AlertSoundModel
        /// is disposed when the entry is removed.
        /// </summary>
        private readonly ConcurrentDictionary<object, AlertSoundModel> _loopingAlerts = new ConcurrentDictionary<object, AlertSoundModel>();
        /// <summary>
        /// Key of the alert whose custom file was last started, or empty when none, so stop
        /// requests for other alerts leave the playing sound alone.
        /// </summary>
        private string _currentlyPlayingAlertKey = "";

        public AlertSoundManager(
            IAlertsManager alertsManager, 
            ISchedulerFactory schedulerFactory,
            IMediaPlayer mediaPlayer,
            IFileIO fileIO)
        {
            _alertsManager = alertsManager;
            _schedulerFactory = schedulerFactory;
            _soundPlayer = new SoundPlayer(_defaultSound);
            _mediaPlayer = mediaPlayer;
            _fileIO = fileIO;
        }

        /// <summary>
        /// With settings, a play count of 0 or AudibleNotify false suppresses sound entirely.
        /// Otherwise the retroactive flag is passed on as silenceSound, so a retroactive alert
        /// still advances its count and loop without making a sound. Without settings, the default
        /// sound plays only for a live, audible alert outside loop-only mode.
        /// </summary>
        private async Task HandleAlertSound(IAlert alert, bool isFromRetroactiveQuery, bool loopSoundOnly)
        {
            SituationTypeSettingsModel configurationModel = alert.SituationTypeSettings;

            if (configurationModel != null)
            {
                //if play count = 0, do not play sound for this situation type.
                if (configurationModel.AudioPlayCount == 0)
                {
                    Log.DebugFormat("Suppressing alert sound for situtation type \"{0}\" with PlayCount=0", 
                        configurationModel.SituationType);
                    return;
                }

                //if audible notify = false, do not play sound sound for this situation type.
                if (configurationModel.AudibleNotify == false)
                {
                    Log.DebugFormat("Suppressing alert sound for situtation type \"{0}\" with AudibleNotify=false", 
                        configurationModel.SituationType);
                    return;
                }

                AlertSoundModel alertSoundModel = null;
                // An existing looping model makes this call continue that loop instead of starting
                // a new count.
                _loopingAlerts.TryGetValue(alert.GetKey(), out alertSoundModel);

                //if situationType contains customized situation type settings
                await PlayCustomSoundAndStartLoop(alert, configurationModel, isFromRetroactiveQuery, alertSoundModel);
            }
            else if (!loopSoundOnly && !isFromRetroactiveQuery && alert.IsAudible)
            {
                //retroActiveAlert sound should be silenced
                _soundPlayer.Stop();
                _soundPlayer.Stream.Position = 0;
                _soundPlayer.Play();
            }
        }

        public Task AlertAdded(IAlert alert, bool isFromRetroactiveQuery)
        {
            return HandleAlertSound(alert, isFromRetroactiveQuery, false);
        }

        /// <summary>
        /// When suppression or snooze changes and the alert needs acknowledgement while neither
        /// suppressed nor snoozed, its sound resumes in loop-only mode, so alerts without settings
        /// do not replay the default sound. Otherwise a looping or playing alert is silenced once
        /// its AckState is in the stop filter or it is snoozed.
        /// </summary>
        public async Task AlertUpdated(IAlert alert, bool isSuppressedChanged, bool isSnoozeChanged)
        {
            object alertKey = alert.GetKey();

            // loop only the sound related to suppression and snooze
            if (isSuppressedChanged || isSnoozeChanged)
            {
                if (alert.NeedsAcknowledgement && (alert.IsSuppressed == false) && (alert.IsSnoozed == false))
                {
                    await HandleAlertSound(alert, false, true);
                    return;
                }
            }

            //alert acked, stop looping the sound
            if (_loopingAlerts.ContainsKey(alertKey) || _currentlyPlayingAlertKey.Equals(alertKey as string))
            {
                if (_stopLoopingAckStateFilter.Contains(alert.AckState))
                {
                    StopLoopingAlertByKey(alertKey);
                    StopCustomSound(alertKey as string);
                }
                else if (alert.IsSnoozed)
                {
                    StopLoopingAlertByKey(alertKey);
                    StopCustomSound(alertKey as string);
                }
            }
        }

        /// <summary>
        /// Stops the replay loop and, if this alert's file is the one playing, the media itself.
        /// </summary>
        public void AlertRemoved(object lookupKey)
        {
            StopLoopingAlertByKey(lookupKey);
            StopCustomSound(lookupKey as string);
        }

        public void Clear()
        {
            // Each pass removes the first remaining model, so the loop ends once the dictionary is
            // empty; the media player itself is not stopped here.
            while (_loopingAlerts.Count > 0)
            {
                AlertSoundModel model = _loopingAlerts.Values.First();
                StopLoopingAlert(model.Alert);
            }
        }

        /// <summary>
        /// Play sound based on settings and track looping state
        /// </summary>
        /// <param name="situationTypeSettings"></param>
        /// <param name="silenceSound">Will not play any sound if this is true</param>
        /// <param name="alert"></param>
        /// <returns>True if sound played.</returns>
        private async Task<bool> PlayCustomSoundAndStartLoop(
            IAlert alert, 
            SituationTypeSettingsModel situationTypeSettings, 
            bool silenceSound, 
            AlertSoundModel alertSoundModel)
        {
            if (situationTypeSettings == null)
            {
                throw new ArgumentNullException();
            }

            // The remaining count comes from the settings on the first call and from the model on
            // later ones; -1 is never decremented, so it loops until stopped. Example with
            // AudioPlayCount 3: the first call plays and creates a model holding 2, the first
            // wakeup plays and leaves 1, and the second wakeup plays and removes the model, for
            // three plays in all.
            int remainingPlayCount;

            if (alertSoundModel == null)
            {
                remainingPlayCount = situationTypeSettings.AudioPlayCount;
            }
            else
            {
                remainingPlayCount = alertSoundModel.RemainingPlayCount;
            }

            // Without a model, a count of 0 means nothing is meant to play, so true is returned.
            if (remainingPlayCount == 0)
            {
                if (alertSoundModel != null)
                {
                    throw new ArgumentException("alertSoundModel must be null if remainingPlayCount=0.");
                }

                return true;
            }

            else if (remainingPlayCount == 1)
            {
                // Last play: the sound plays unless silenced, and any loop is ended, disposing its
                // model.
                bool played = true;

                if (!silenceSound)
                {
                    played = await PlayCustomSound(situationTypeSettings.AudioFile, true, alert.GetKey()) > -1;
                }

                if (alertSoundModel != null)
                {
                    alertSoundModel.RemainingPlayCount--;
                    StopLoopingAlert(alertSoundModel.Alert);
                }

                return played;
            }
            else
            {
                bool played = true;
                int duration = -1;

                if (!silenceSound)
                {
                    duration = await PlayCustomSound(situationTypeSettings.AudioFile, true, alert.GetKey());
                    played = duration > -1;
                }

                // -1 is left unchanged so the loop has no end.
                if (remainingPlayCount != -1)
                {
                    remainingPlayCount--;
                }

                if (alertSoundModel == null)
                {
                    // First repeat: a model is created with the remaining count and the duration
                    // PlayCustomSound returned, or 0 when nothing played, and registered so its
                    // timer calls LoopTimerElapsed.
                    StartLoopingAlert(
                        new AlertSoundModel(alert, situationTypeSettings, remainingPlayCount, _schedulerFactory, duration > -1 ? duration : 0));
                }
                else
                {
                    // Later repeats reuse the model and rearm its timer for the next play.
                    alertSoundModel.RemainingPlayCount = remainingPlayCount;
                    if (alertSoundModel.WakeupTimer != null)
                    {
                        alertSoundModel.WakeupTimer.Start();
                    }
                    else
                    {
                        throw new ArgumentNullException("alertSoundModel.WakeupTimer has already been disposed.");
                    }
                }

                return played;
            }
        }

        private void StartLoopingAlert(AlertSoundModel alertSoundModel)
        {
            object lookupKey = alertSoundModel.Alert.GetKey();
            // Any earlier loop for the same key is stopped and disposed first, keeping at most one
            // model per alert key.
            StopLoopingAlertByKey(lookupKey);

            // If another model was added for the key in between, this one is not started.
            if (_loopingAlerts.TryAdd(lookupKey, alertSoundModel))
            {
                alertSoundModel.WakeupTimer.Elapsed += LoopTimerElapsed;
                alertSoundModel.WakeupTimer.Start();
            }
        }

        private void StopLoopingAlert(IAlert alert)
        {
            StopLoopingAlertByKey(alert.GetKey());
        }

        private void StopLoopingAlertByKey(object lookupKey)
        {
            AlertSoundModel model;
            if (_loopingAlerts.TryRemove(lookupKey, out model))
            {
                if (model != null)
                {
                    if (model.WakeupTimer != null)
                    {
                        // Unhooking the handler keeps this model's timer from calling
                        // LoopTimerElapsed again.
                        model.WakeupTimer.Elapsed -= LoopTimerElapsed;
                    }

                    model.Dispose();
                }
            }
        }

        /// <summary>
        /// Nothing awaits this async void handler, so failures are caught and logged here. A timer
        /// whose key no longer maps to a model, for example after the alert was acked, is ignored.
        /// </summary>
        private async void LoopTimerElapsed(object sender, EventArgs e)
        {
            Log.Debug("Loop Timer Elapsed.");

            KeyedTimer timer = sender as KeyedTimer;
            AlertSoundModel model;

            if (timer == null || timer.Key == null || _loopingAlerts.TryGetValue(timer.Key, out model) == false || model == null)
            {
                Log.Debug("unknown object in loop timer.");
                return;
            }

            try
            {
                //calling AlertStarted again will stop current timer.
                await PlayCustomSoundAndStartLoop(model.Alert, model.ConfigurationModel, false, model);
            }
            catch (Exception exc)
            {
                Log.WarnException(exc);
            }
        }

        /// <summary>
        /// Returns the media duration reported after playback starts, or -1 when the path is empty,
        /// the file is missing, it fails to open or playback throws. An empty or missing path falls
        /// back to the default sound and still returns -1, logging a warning when warn is true.
        /// </summary>
        private async Task<int> PlayCustomSound(string audioFile, bool warn = true, string alertKey = "")
        {
            int duration = -1;
            if (string.IsNullOrEmpty(audioFile) == false && _fileIO.Exists(audioFile))
            {
                try
                {
                    Log.DebugFormat("Playing {0}", audioFile);
                    Uri uri = new Uri(audioFile);
                    // Stopping first, and opening only when the source differs, avoids reopening
                    // the same file on every repeat.
                    _mediaPlayer.StopFromUI();

                    bool opened = false;
                    if (_mediaPlayer.MediaSource != uri)
                    {
                        opened = await _mediaPlayer.OpenFromUIAsync(uri);
                    }
                    else
                    {
                        opened = true;
                    }

                    if (opened)
                    {
                        _mediaPlayer.PlayFromUI();
                        duration = _mediaPlayer.TotalSeconds;
                    }
                    else
                    {
                        Log.Debug("Media was not opened. Do not play.");
                    }

                    // Recorded even when the media did not open, so a later stop for this alert
                    // still closes the player.
                    _currentlyPlayingAlertKey = alertKey;
                }
                catch (Exception exc)
                {
                    //assume no media playing
                    _currentlyPlayingAlertKey = string.Empty;

                    Log.DebugException("Error thrown when playing audio.", exc);
                }
            }
            else
            {
                _soundPlayer.Stop();
                _soundPlayer.Stream.Position = 0;
                _soundPlayer.Play();
            }

            if (warn && duration < 0)
            {
                Log.Warn(string.Format("Failed to play custom alert sound {0}", audioFile));
            }

            Log.DebugFormat("Duration: {0}", duration);
            return duration;
        }

        private void _mediaPlayer_MediaEnded(object sender, EventArgs e)
        {
            _currentlyPlayingAlertKey = string.Empty;
        }

        /// <summary>
        /// Acts only if the key matches the playing alert, so one alert's acknowledgement does not
        /// silence another's sound; returns whether anything was stopped.
        /// </summary>
        private bool StopCustomSound(string alertKey)
        {
            bool stopped = false;
            if (string.Equals(_currentlyPlayingAlertKey, alertKey))
            {
                _mediaPlayer.StopFromUI();
                _mediaPlayer.CloseFromUI();

                _currentlyPlayingAlertKey = string.Empty;
                stopped = true;
            }

            return stopped;
        }
    }
}
