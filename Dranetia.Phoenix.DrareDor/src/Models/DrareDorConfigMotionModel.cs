/*
 * Holds one set of motion-detection settings as properties: the motion mode, the contrast
 * sensitivity with its minimum and maximum, and whether recorder and camera modes may be chosen.
 * The values come from one of two places. One is an ISerConfigMotion passed to UpdateFrom, which
 * can be called again to refresh the same instance. The other is a mode and sensitivity given
 * directly to the constructor. Each property setter goes through Set from SeObservableObject.
 */
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class DrareDorConfigMotionModel : SeObservableObject
    {
        private MotionMode? _mode;
        private int? _contrastSensitivity;
        /// <summary>
        /// Both availability flags start true, so an instance built from explicit values offers
        /// both modes until UpdateFrom says otherwise.
        /// </summary>
        private bool _isRecorderModeAvailable = true;
        private bool _isCameraModeAvailable = true;
        private int? _maxSensitivity;
        private int? _minSensitivity;
        
        public DrareDorConfigMotionModel(ISerConfigMotion serConfigMotion)
        {
            UpdateFrom(serConfigMotion);
        }

        /// <summary>
        /// Leaves MaxSensitivity and MinSensitivity null, as no range is known from these two
        /// values alone.
        /// </summary>
        public DrareDorConfigMotionModel(MotionMode? mode, int? contrastSensitivity)
        {
            Mode = mode;
            ContrastSensitivity = contrastSensitivity;
            IsRecorderModeAvailable = true;
            IsCameraModeAvailable = true;
        }

        public MotionMode? Mode { get { return _mode; } set { Set(ref _mode, value); } }

        public int? ContrastSensitivity { get { return _contrastSensitivity; } set { Set(ref _contrastSensitivity, value); } }

        public bool IsRecorderModeAvailable { get { return _isRecorderModeAvailable; } set { Set(ref _isRecorderModeAvailable, value); } }

        public bool IsCameraModeAvailable { get { return _isCameraModeAvailable; } set { Set(ref _isCameraModeAvailable, value); } }

        public int? MaxSensitivity { get => _maxSensitivity; set => Set(ref _maxSensitivity, value); }

        public int? MinSensitivity { get => _minSensitivity; set => Set(ref _minSensitivity, value); }

        public void UpdateFrom(ISerConfigMotion serConfigMotion)
        {
            if (serConfigMotion != null)
            {
                Mode = serConfigMotion.Mode;
                ContrastSensitivity = serConfigMotion.Sensitivity;
                // Availability is asked of the source separately for each mode rather than derived
                // from the current Mode.
                IsRecorderModeAvailable = serConfigMotion.IsMotionModeAvailable(MotionMode.Recorder);
                IsCameraModeAvailable = serConfigMotion.IsMotionModeAvailable(MotionMode.Camera);
                MaxSensitivity = serConfigMotion.MaxSensitivity;
                MinSensitivity = serConfigMotion.MinSensitivity;
            }
            else
            {
                // A null source clears every value and marks both modes unavailable, so nothing
                // from an earlier source remains.
                Mode = null;
                ContrastSensitivity = null;
                IsRecorderModeAvailable = false;
                IsCameraModeAvailable = false;
                MaxSensitivity = null;
                MinSensitivity = null;
            }            
        }        
    }
}
