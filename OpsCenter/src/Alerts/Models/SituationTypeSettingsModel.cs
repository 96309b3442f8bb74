/*
 * Wraps one situation and exposes its sound, acknowledgement and banner settings as properties
 * that read straight through to it, so they always reflect the wrapped object. AudioFile is the
 * only value stored locally.
 */
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Alerts.Models
{
    public class SituationTypeSettingsModel : SeObservableObject
    {
        ISerSituation _serSituation;

        public SituationTypeSettingsModel(ISerSituation serSituation)
        {
            SerSituation = serSituation;
        }

        public ISerSituation SerSituation
        {
            get
            {
                return _serSituation;
            }
            protected set
            {
                if (_serSituation != value)
                {
                    _serSituation = value;
                    NotifyPropertyChanged("SerSituation");
                }
            }
        }

        public string SituationType => SerSituation.SituationType;
        /// <summary>
        /// Example: type "Alarm" with source device id "7" gives the key "Alarm7".
        /// </summary>
        public string Key => SerSituation.SituationType + SerSituation.SourceDeviceId;
        public bool AudibleNotify => SerSituation.AudibleNotify;

        private string _audioFile;
        public string AudioFile
        {
            get
            {
                return _audioFile;
            }
            set
            {
                // Unlike the other setters, this one notifies on every assignment, even when the
                // value is unchanged.
                _audioFile = value;
                NotifyPropertyChanged("AudioFile");
            }
        }

        public int AudioPlayCount => SerSituation.AudiblePlayCount;
        public int AudioLoopDelayInSeconds => SerSituation.AudibleLoopDelay;
        /// <summary>
        /// AutoAck is both the switch and the timeout. Any positive value, such as 30, turns
        /// auto-acknowledge on with AutoAckTimeout 30, while zero or a negative value turns it off.
        /// </summary>
        public bool AutoAcknowledge => SerSituation.AutoAck > 0;
        public int AutoAckTimeout => SerSituation.AutoAck;
        public bool KeepAlarmIconExpanded => SerSituation.ExpandBanner;
        public string Name => SerSituation.Name;
    }
}
