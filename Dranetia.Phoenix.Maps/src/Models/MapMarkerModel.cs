using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Maps.Icons;

namespace Dranetia.Phoenix.Maps.Models
{
    /// <summary>
    /// Plain Model for markers used for different maps
    /// </summary>
    [DebuggerDisplay("{" + nameof(IconName) + "} - {" + nameof(Location) + "}")]
    public class MapMarkerModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Location and Angle mark the marker Updated only when their value actually changes, so
        /// setting the same value leaves Status as it was.
        /// </summary>
        private bool _isSelected;
        private float _angle;
        private Point _location;
        private MapMarkerStatus _status;

        /// <summary>
        /// Constructs a new <see cref="MapMarkerModel"/>
        /// </summary>
        /// <param name="location">The marker location</param>
        /// <param name="id">The marker id</param>
        /// <param name="relatedResource">The resource to attach to the marker</param>
        public MapMarkerModel(Point location, string id, RelatedResourceModel relatedResource) : this(location, id)
        {
            RelatedResourceModel = relatedResource;
        }

        /// <summary>
        /// Constructs a new <see cref="MapMarkerModel"/>
        /// </summary>
        /// <param name="location">The marker location</param>
        /// <param name="id">The marker id</param>
        public MapMarkerModel(Point location, string id) : this()
        {
            Id = id;
            Location = location;
        }

        /// <summary>
        /// Constructs a new <see cref="MapMarkerModel"/>
        /// </summary>
        public MapMarkerModel()
        {
            // IconName is created once here and never replaced; TargetType, TargetState and
            // IsSelected all write through to this instance.
            IconName = new MarkerIconName();
        }

        /// <summary>
        /// Gets the unique identifier for the marker.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets whether this marker should be hidden due to filtering
        /// </summary>
        public bool IsFiltered { get; set; }

        /// <summary>
        /// Resource attached to the marker
        /// </summary>
        public RelatedResourceModel RelatedResourceModel { get; set; }

        /// <summary>
        /// Gets the <see cref="MarkerIconName"/> for the marker.
        /// </summary>
        public MarkerIconName IconName { get; }

        /// <summary>
        /// Gets or sets the <see cref="IconTargetType"/> for the marker.
        /// </summary>
        public IconTargetType TargetType
        {
            get => IconName.TargetType;
            set
            {
                if (IconName.TargetType != value)
                {
                    IconName.TargetType = value;
                    // The change is raised by hand because the value lives in IconName, not in a
                    // backing field that Set could compare.
                    NotifyPropertyChanged(nameof(TargetType));
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IconTargetState"/> for the marker.
        /// </summary>
        public IconTargetState TargetState
        {
            get => IconName.TargetState;
            set
            {
                if (IconName.TargetState != value)
                {
                    IconName.TargetState = value;
                    NotifyPropertyChanged(nameof(TargetState));
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the marker is selected for display.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // The icon key is rebuilt with the selection so the marker swaps between its
                // selected and unselected icon.
                if (Set(ref _isSelected, value))
                    IconName.SelectionState = _isSelected ? IconSelectionState.Selected : IconSelectionState.Unselected;
            }
        }

        /// <summary>
        /// Gets or sets the marker location value.
        /// </summary>
        public Point Location
        {
            get => _location;
            set
            {
                // Updated is OR-ed in, so flags such as Added survive a move; the object
                // initializer in ToMapMarkerModel sets this flag too, which is why that code
                // resets Status afterwards.
                if (Set(ref _location, value))
                    Status |= MapMarkerStatus.Updated;
            }
        }

        /// <summary>
        /// Gets or sets the marker angle
        /// </summary>
        public float Angle
        {
            get => _angle;
            set
            {
                if (Set(ref _angle, value))
                    Status |= MapMarkerStatus.Updated;
            }
        }

        /// <summary>
        /// Gets the marker status, which is used for updating the server after client updates.
        /// </summary>
        public MapMarkerStatus Status
        {
            get => _status;
            set => Set(ref _status, value);
        }

        /// <summary>
        /// Gets whether the marker has changes that should be posted to the server.
        /// </summary>
        public bool IsDirty => Status.HasFlag(MapMarkerStatus.Added) || Status.HasFlag(MapMarkerStatus.Updated) ||
                               Status.HasFlag(MapMarkerStatus.Removed);

        /// <summary>
        /// Gets or sets the <see cref="object"/> to act as the data bound item.
        /// </summary>
        public object DataObject { get; set; }

        /// <summary>
        /// Updates the marker icon based on the situation type in the format of "subsystem/situationType"
        /// </summary>
        /// <param name="situationType">The situation type, i.e. "system/data_source_offline"</param>
        /// <returns>Whether there were any changes</returns>
        public bool UpdateFromSituation(string situationType)
        {
            // The key is taken before the switch so the return value reports whether the visible
            // icon changed, not just whether a field was written. For example, a door already
            // Locked that gets "system/access_door_locked" returns false.
            var key = IconName.IconKey;
            switch (situationType)
            {
                // Situation types not listed here leave the icon untouched and return false.
                case "system/data_source_online":
                    IconName.TargetState = IconTargetState.Online;
                    break;
                case "system/data_source_offline":
                    IconName.TargetState = IconTargetState.Offline;
                    break;
                case "system/alarm_active":
                    // AlertActive is kept apart from TargetState, so clearing the alarm brings
                    // back the state the marker had before it.
                    IconName.AlertActive = true;
                    break;
                case "system/alarm_inactive":
                    IconName.AlertActive = false;
                    break;
                case "system/access_door_closed":
                    IconName.TargetState = IconTargetState.Closed;
                    break;
                case "system/access_door_faulted":
                    IconName.TargetState = IconTargetState.Faulted;
                    break;
                case "system/access_door_forced":
                    IconName.TargetState = IconTargetState.Forced;
                    break;
                case "system/access_door_locked":
                    IconName.TargetState = IconTargetState.Locked;
                    break;
                case "system/access_door_opened":
                    IconName.TargetState = IconTargetState.Open;
                    break;
                case "system/access_door_propped":
                    IconName.TargetState = IconTargetState.Propped;
                    break;
                case "system/access_door_unknown":
                    IconName.TargetState = IconTargetState.Unknown;
                    break;
                case "system/access_door_unlocked":
                    IconName.TargetState = IconTargetState.Unlocked;
                    break;
            }

            return key != IconName.IconKey;
        }

        /// <summary>
        /// Updates the marker filtered state based on the passed filter text and set of ids
        /// Setting both to empty will return the marker to an unfiltered state.
        /// </summary>
        /// <param name="filterText">The filter text</param>
        /// <param name="ids">The ids to filter by</param>
        public bool UpdateFilter(string filterText, IReadOnlyCollection<string> ids)
        {
            // Only a change in the filtered state is returned, so callers redraw just the markers
            // that actually appeared or disappeared.
            bool originalFilterState = IsFiltered;

            // Use both
            if (filterText.HasValue() && ids.Any())
            {
                // When both filters are given, the marker is hidden if it fails either one, so it
                // must match the text and be in the id set to stay shown.
                IsFiltered = IsFilteredByText(filterText) ||
                             IsFilteredByIds(ids);
            }
            // Text only
            else if (filterText.HasValue() && !ids.Any())
            {
                IsFiltered = IsFilteredByText(filterText);
            }
            // Ids only
            else if (!filterText.HasValue() && ids.Any())
            {
                IsFiltered = IsFilteredByIds(ids);
            }
            // No preference
            else
            {
                IsFiltered = false;
            }

            return (originalFilterState != IsFiltered);
        }

        /// <summary>
        /// A marker is hidden by text only when neither its name nor its number contains the text,
        /// ignoring case. For example, "12" keeps camera number 112 visible.
        /// </summary>
        private bool IsFilteredByText(string filterText)
        {
            string name = RelatedResourceModel?.Name ?? string.Empty;
            string number = RelatedResourceModel?.Number?.ToString() ?? string.Empty;

            return (name.Contains(filterText, System.StringComparison.OrdinalIgnoreCase) == false &&
                    number.Contains(filterText, System.StringComparison.OrdinalIgnoreCase) == false);
        }

        private bool IsFilteredByIds(IEnumerable<string> ids)
        {
            // A marker with no related resource can never match an id, so any id filter hides it.
            if (RelatedResourceModel == null)
                return true;

            return !ids.Any(id => string.Equals(id, RelatedResourceModel.Id, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Moves the marker
        /// </summary>
        /// <param name="vector">the amount to move</param>
        public void Move(Vector vector)
        {
            // Location goes through its setter, so a move of zero length does not mark the marker
            // Updated.
            Location = new Point(Location.X + vector.X, Location.Y + vector.Y);
        }
    }
}
