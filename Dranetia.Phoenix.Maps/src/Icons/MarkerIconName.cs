namespace Dranetia.Phoenix.Maps.Icons
{
    /// <summary>
    /// Class that builds the key of the icon resource for a marker.
    /// </summary>
    public class MarkerIconName
    {
        private IconTargetType _targetType;
        private IconTargetState _targetState;
        private IconSelectionState _selectionState;
        private bool _alertActive;

        /// <summary>
        /// Gets or sets whether the target state is ignored when building the icon key.
        /// </summary>
        public static bool IgnoreIconState { get; set; }

        /// <summary>
        /// Create a resource name from the three enumerations that define the icon graphic. 
        /// </summary>
        public MarkerIconName()
        {
            OnNameChanged();
        }

        /// <summary>
        /// The IconTargetType.
        /// </summary>
        public IconTargetType TargetType
        {
            get => _targetType;
            set
            {
                _targetType = value;
                OnNameChanged();
            }
        }

        /// <summary>
        /// The IconTargetState.
        /// </summary>
        public IconTargetState TargetState
        {
            get => _targetState;
            set
            {
                _targetState = value;
                OnNameChanged();
            }
        }

        /// <summary>
        /// The IconSelectionState.
        /// </summary>
        public IconSelectionState SelectionState
        {
            get => _selectionState;
            set
            {
                _selectionState = value;
                OnNameChanged();
            }
        }

        /// <summary>
        /// Toggles the alert visual on the icon
        /// </summary>
        public bool AlertActive
        {
            get => _alertActive;
            set
            {
                _alertActive = value;
                OnNameChanged();
            }
        }

        /// <summary>
        /// Gets the icon key to use to create this icon
        /// </summary>
        public string IconKey { get; private set; }

        /// <summary>
        /// Rebuilds the icon key from the current values.
        /// </summary>
        private void OnNameChanged()
        {
            // Unknown targets leave the state out of the key, so state and alert changes do not
            // alter their icon.
            IconKey = TargetType == IconTargetType.Unknown ? GetUnknownIconKey() : GetStandardIconKey();
        }

        private string GetUnknownIconKey() => $"{TargetType}-{SelectionState}";

        private string GetStandardIconKey()
        {
            IconTargetState iconTargetState = TargetState;
            // IgnoreIconState is static, so changing it affects keys built from then on for every
            // marker; existing keys change only when one of their properties is next set.
            if (IgnoreIconState)
            {
                switch (TargetType)
                {
                    case IconTargetType.Door:
                    case IconTargetType.DoorWithReader:
                    case IconTargetType.Gate:
                        iconTargetState = IconTargetState.Closed;
                        break;
                    default:
                        iconTargetState = IconTargetState.Online;
                        break;
                }
            }
            else if ( AlertActive && iconTargetState != IconTargetState.Offline )
            {
                iconTargetState = IconTargetState.Alert;
            }

            // The key must match a resource key in MapIcons.xaml. For example, Door, Locked and
            // Selected give "Door-Locked-Selected".
            return $"{TargetType}-{iconTargetState}-{SelectionState}";
        }

        /// <summary>
        /// Gets the icon key
        /// </summary>
        public override string ToString() => IconKey;
    }
}
