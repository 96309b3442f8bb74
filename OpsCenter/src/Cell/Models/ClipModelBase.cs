/*
 * Wraps a server clip record and its data source as a bindable model. The constructor parses the
 * clip's text start and end times into UTC values and maps its event and framerate strings onto
 * ClipType and RecordFramerate once. StartTime, EndTime and ClipType can be changed afterwards and
 * notify bindings. The other values stay as read at construction. Equals compares these derived
 * values together with the data source ID and the wrapped clip itself.
 */
using System;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.Models
{
    public abstract class ClipModelBase : SeObservableObject, IClipModel
    {
        private DateTime _startTime;
        private DateTime _endTime;
        private ClipType _clipType;
        private ISerClip _serClip;
        private ISerDataSource _serDataSource;
        private RecordFramerate _framerate;
        private string _dataEncodingID;

        protected ClipModelBase(ISerClip serClip, ISerDataSource serDataSource)
        {
            // With a null clip every field keeps its default: both times are DateTime.MinValue,
            // ClipType and the framerate hold their enums' zero values, and the references and
            // encoding ID are null.
            if (serClip == null)
                return;

            _serClip = serClip;
            _serDataSource = serDataSource;
            _dataEncodingID = serClip.DataEncodingID;

            // A failed parse leaves the field at DateTime.MinValue, because TryParse sets the out
            // value to default, and only a debug message is logged.
            if (!DateTime.TryParse(_serClip.StartTime, out _startTime))
            {
                Log.Debug($"ClipModel failed to parse start time: {_serClip.StartTime}");
            }

            if (!DateTime.TryParse(_serClip.EndTime, out _endTime))
            {
               Log.Debug($"ClipModel failed to parse end time: {serClip.EndTime}");
            }

            // Values of Local or Unspecified kind are treated as local time and shifted to UTC. A
            // string with an offset or a trailing Z parses as Local, so converting it gives back
            // the instant it names.
            _startTime = _startTime.ToUniversalTime();
            _endTime = _endTime.ToUniversalTime();

            _clipType = ClipType.Normal;

            // Matching is exact and case-sensitive. Any other event string, like a null or empty
            // one, leaves the type as Normal.
            if (!string.IsNullOrEmpty(_serClip.Event))
            {
                if (_serClip.Event.Equals("alarm"))
                    _clipType = ClipType.Alarm;
                else if (_serClip.Event.Equals("analytic"))
                    _clipType = ClipType.Analytic;
                else if (_serClip.Event.Equals("manual"))
                    _clipType = ClipType.Manual;
                else if (_serClip.Event.Equals("motion"))
                    _clipType = ClipType.Motion;
            }

            // Only the exact lowercase string "low" selects Low. Anything else, including null or
            // empty, gives High.
            _framerate = RecordFramerate.High;

            if (!string.IsNullOrEmpty(_serClip.Framerate) && _serClip.Framerate.Equals("low"))
            {
                _framerate = RecordFramerate.Low;
            }
        }

        public DateTime StartTime
        {
            get => _startTime;
            set
            {
                if (_startTime != value)
                {
                    _startTime = value;
                    RaisePropertyChanged(() => StartTime);
                }
            }
        }

        public DateTime EndTime
        {
            get => _endTime;
            set
            {
                if (_endTime != value)
                {
                    _endTime = value;
                    RaisePropertyChanged(() => EndTime);
                }
            }
        }

        /// <summary>
        /// Unlike the two time setters, this setter raises PropertyChanged on every assignment,
        /// even when the value is unchanged.
        /// </summary>
        public ClipType ClipType
        {
            get => _clipType;
            set
            {
                _clipType = value;
                NotifyPropertyChanged("ClipType");
            }
        }

        public ISerClip SerClip => _serClip;

        public ISerDataSource SerDataSource => _serDataSource;

        public RecordFramerate Framerate => _framerate;

        public string DataEncodingID => _dataEncodingID;

        /// <summary>
        /// Times are kept in UTC but shown here converted back to local time.
        /// </summary>
        public override string ToString() => $"[\"{SerDataSource?.Name}\": Type={ClipType}, Encoding={DataEncodingID}, {StartTime.ToLocalTime()}-{EndTime.ToLocalTime()}]";

        /// <summary>
        /// A null data source on both sides counts as matching IDs, because string.Equals treats
        /// two nulls as equal.
        /// </summary>
        public bool Equals(IClipModel other)
        {
            if (other == null)
            {
                return false;
            }

            if (ClipType == other.ClipType
                && StartTime == other.StartTime
                && EndTime == other.EndTime
                && string.Equals(DataEncodingID, other.DataEncodingID)
                && string.Equals(SerDataSource?.ID, other.SerDataSource?.ID)
                && SerClip.Equals(other.SerClip))
            {
                return true;
            }

            return false;
        }
    }
}
