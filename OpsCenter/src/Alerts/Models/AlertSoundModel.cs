/*
 * Holds the sound playback state of one alert: the alert, its situation settings, the number of
 * plays left, and a timer keyed by the alert's key that runs on the UI scheduler. The timer
 * interval covers one play of the clip plus the configured pause before the next one. Dispose
 * stops and releases the timer, then clears it.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using System;

namespace Dranetia.Phoenix.UI.Alerts.Models
{
    public class AlertSoundModel : SeObservableObject, IDisposable
    {
        #region construction and finalization

        public AlertSoundModel(IAlert alert, SituationTypeSettingsModel configurationModel, int remainingPlayCount, ISchedulerFactory schedulerFactory, int durationInSeconds)
        {
            Alert = alert;
            ConfigurationModel = configurationModel;
            RemainingPlayCount = remainingPlayCount;

            // Example: a loop delay of 5 seconds and a clip of 3 seconds give an 8-second
            // interval. TimeSpan normalises values over 59 seconds into minutes.
            int delay = configurationModel.AudioLoopDelayInSeconds + durationInSeconds;

            // Keying the timer by the alert key lets timer callbacks be matched back to this
            // alert.
            WakeupTimer = new KeyedTimer(alert.GetKey(), schedulerFactory.GetUIScheduler())
            {
                Interval = new TimeSpan(0, 0, delay)
            };
        }

        #endregion

        #region Properties
        IAlert _alert;
        public IAlert Alert
        {
            get
            {
                return _alert;
            }
            set
            {
                if (_alert != value)
                {
                    _alert = value;
                    NotifyPropertyChanged("Alert");
                }
            }
        }

        SituationTypeSettingsModel _configurationModel;
        public SituationTypeSettingsModel ConfigurationModel
        {
            get
            {
                return _configurationModel;
            }
            set
            {
                if (_configurationModel != value)
                {
                    _configurationModel = value;
                    NotifyPropertyChanged("ConfigurationModel");
                }
            }
        }

        int _remainingPlayCount;
        /// <summary>
        /// The constructor sets the starting value; after that it changes only when outside code
        /// sets it, with a notification on each change.
        /// </summary>
        public int RemainingPlayCount
        {
            get
            {
                return _remainingPlayCount;
            }
            set
            {
                if (_remainingPlayCount != value)
                {
                    _remainingPlayCount = value;
                    NotifyPropertyChanged("RemainingPlayCount");
                }
            }
        }

        KeyedTimer _wakeupTimer;
        public KeyedTimer WakeupTimer
        {
            get
            {
                return _wakeupTimer;
            }
            set
            {
                if (_wakeupTimer != value)
                {
                    _wakeupTimer = value;
                    NotifyPropertyChanged("WakeupTimer");
                }
            }
        }
        #endregion


        #region InterfaceImplementation

        public void Dispose()
        {
            if (WakeupTimer != null)
            {
                WakeupTimer.Stop();
                WakeupTimer.Dispose();
                // Setting the timer to null raises a WakeupTimer change, and the null check makes
                // any later Dispose call do nothing.
                WakeupTimer = null;
            }
        }

        #endregion


    }
}
