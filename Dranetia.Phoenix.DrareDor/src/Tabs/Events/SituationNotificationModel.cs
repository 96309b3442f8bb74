/*
 * Turns a situation's notification type into the separate flags that a settings view can bind to
 * and compare. The copy constructor reads the base model's Notification, AudibleNotify, AutoAck,
 * SnoozeIntervals and ExpandBanner once, marks exactly one of the four type flags, and derives the
 * sound, auto-acknowledge, snooze and cell-alert flags from them. A type outside the four cases
 * leaves every flag false, and neither constructor touches the two chime flags. Equals and
 * GetHashCode both use the ten flags, and Equals also requires the base model to match.
 */
using Dranetia.Phoenix.DrareDor.Converters;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    internal class SituationNotificationModel : DrareDorSituationModel
    {

        #region Private Fields

        /// <summary>
        /// Backing fields for the ten bindable flags; each is read by Equals and GetHashCode and
        /// written only through the Set helper in the property setters.
        /// </summary>
        private bool _isNoneSelected;
        private bool _isBannerSelected;
        private bool _isBannerAckSelected;
        private bool _isAckSelected;
        private bool _isStandardChimeSelected;
        private bool _isCustomChimeSelected;
        private bool _shouldPlaySound;
        private bool _shouldAutoAck;
        private bool _shouldAllowSnooze;
        private bool _shouldNotHideCellAlerts;

        #endregion

        #region Constructors

        /// <summary>
        /// Passes an empty string as the first base argument and the type unchanged, so every flag
        /// starts false.
        /// </summary>
        public SituationNotificationModel(string type):
            base(string.Empty,type)
        {
        }

        public SituationNotificationModel(DrareDorSituationModel other):base(other)
        {
            // Flags are derived once, here; later changes to the base values do not update them.
            switch (Notification)
            {
                // NONE clears every behavior flag, whatever AudibleNotify, AutoAck or ExpandBanner
                // hold.
                case NotificationType.NONE:
                    IsNoneSelected = true;
                    ShouldPlaySound = false;
                    ShouldAutoAck = false;
                    ShouldAllowSnooze = false;
                    ShouldNotHideCellAlerts = false;
                    break;
                case NotificationType.BANNER:
                    IsBannerSelected = true;
                    ShouldPlaySound = AudibleNotify;
                    // A plain banner always reports auto-acknowledge and never snooze, so AutoAck
                    // and SnoozeIntervals are not read for this type.
                    ShouldAutoAck = true;
                    ShouldAllowSnooze = false;
                    ShouldNotHideCellAlerts = ExpandBanner;
                    break;
                case NotificationType.BANNER_REQUIRING_ACKNOWLEDGEMENT:
                    IsBannerAckSelected = true;
                    ShouldPlaySound = AudibleNotify;
                    // An AutoAck of -1 clears the flag; any other value, 0 included, sets it.
                    ShouldAutoAck = AutoAck != -1;
                    // A null snooze list and an empty one both count as zero intervals, so snooze
                    // is offered only when at least one interval exists.
                    ShouldAllowSnooze = (this.SnoozeIntervals?.Count ?? 0) > 0;
                    ShouldNotHideCellAlerts = ExpandBanner;
                    break;
                // Acknowledgement types use AutoAck like the banner-with-acknowledgement case but
                // never allow snooze.
                case NotificationType.ACKNOWLEDGEMENT:
                    IsAckSelected = true;
                    ShouldPlaySound = AudibleNotify;
                    ShouldAutoAck = AutoAck != -1;
                    ShouldAllowSnooze = false;
                    ShouldNotHideCellAlerts = ExpandBanner;
                    break;
            }

        }

        #endregion

        #region Overridden Methods

        public override bool Equals(object obj)
        {
            // Checks run cheapest first: null, then the same reference, then base equality, and
            // only then the ten flags.
            if (obj == null)
            {
                return false;
            }

            // If referenced to the same thing, then it must be equal.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // If the base classes don't match, then they aren't equal
            if (!base.Equals(obj))
            {
                return false;
            }

            // If the other object isn't a SituationNotificationModel then they aren't equal.
            var invited = obj as SituationNotificationModel;
            // Reached when the base comparison passed but obj is not this type, so its flags
            // cannot be compared.
            if (invited == null)
            {
                return false;
            }

            // The &= chain compares all ten flags even after one differs; the result is true only
            // if every pair matches.
            bool result = true;

            result &= IsNoneSelected == invited.IsNoneSelected;
            result &= IsBannerSelected == invited.IsBannerSelected;
            result &= IsBannerAckSelected == invited.IsBannerAckSelected;
            result &= IsAckSelected == invited.IsAckSelected;
            result &= IsStandardChimeSelected == invited.IsStandardChimeSelected;
            result &= IsCustomChimeSelected == invited.IsCustomChimeSelected;
            result &= ShouldPlaySound == invited.ShouldPlaySound;
            result &= ShouldAutoAck == invited.ShouldAutoAck;
            result &= ShouldAllowSnooze == invited.ShouldAllowSnooze;
            result &= ShouldNotHideCellAlerts == invited.ShouldNotHideCellAlerts;

            return result;
        }

        public override int GetHashCode()
        {
            // The hash starts at 13*7 = 91, adds each flag's hash (1 for true, 0 for false) and
            // multiplies by 7 before the next. With all flags false this is 91*7^9 = 3672178237,
            // which is beyond the int range, so unchecked makes it wrap to -622789059 rather than
            // throw. Base fields are left out, so base-equal objects with equal flags hash alike.
            return unchecked(((((((((((13 * 7) + IsNoneSelected.GetHashCode()) * 7 +
                IsBannerSelected.GetHashCode()) * 7 +
                IsBannerAckSelected.GetHashCode()) * 7 +
                IsAckSelected.GetHashCode()) * 7 +
                IsStandardChimeSelected.GetHashCode()) * 7 +
                IsCustomChimeSelected.GetHashCode()) * 7 +
                ShouldPlaySound.GetHashCode()) * 7 +
                ShouldAutoAck.GetHashCode()) * 7 +
                ShouldAllowSnooze.GetHashCode()) * 7 +
                ShouldNotHideCellAlerts.GetHashCode());

        }

        #endregion

        #region Properties

        /// <summary>
        /// Each flag property stores its value through the base Set helper; the mutually exclusive
        /// type flags are not cleared against one another here.
        /// </summary>
        public bool IsNoneSelected
        {
            get { return _isNoneSelected; }
            set
            {
                Set(ref _isNoneSelected, value);
            }
        }

        public bool IsBannerSelected
        {
            get { return _isBannerSelected; }
            set
            {
                Set(ref _isBannerSelected, value);
            }
        }

        public bool IsBannerAckSelected
        {
            get { return _isBannerAckSelected; }
            set
            {
                Set(ref _isBannerAckSelected, value);
            }
        }

        public bool IsAckSelected
        {
            get { return _isAckSelected; }
            set
            {
                Set(ref _isAckSelected, value);
            }
        }

        public bool IsStandardChimeSelected
        {
            get { return _isStandardChimeSelected; }
            set
            {
                Set(ref _isStandardChimeSelected, value);
            }
        }

        public bool IsCustomChimeSelected
        {
            get { return _isCustomChimeSelected; }
            set
            {
                Set(ref _isCustomChimeSelected, value);
            }
        }

        public bool ShouldPlaySound
        {
            get { return _shouldPlaySound; }
            set
            {
                Set(ref _shouldPlaySound, value);
            }
        }

        public bool ShouldAutoAck
        {
            get { return _shouldAutoAck; }
            set
            {
                Set(ref _shouldAutoAck, value);
            }
        }

        public bool ShouldAllowSnooze
        {
            get { return _shouldAllowSnooze; }
            set
            {
                Set(ref _shouldAllowSnooze, value);
            }
        }

        public bool ShouldNotHideCellAlerts
        {
            get { return _shouldNotHideCellAlerts; }
            set
            {
                Set(ref _shouldNotHideCellAlerts, value);
            }
        }
    }

    #endregion

}
