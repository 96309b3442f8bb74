/*
 * Holds three independent expansion flags for the camera tooltip sections; each setter goes
 * through Set so bound expanders are notified of changes.
 */
using Common.ViewModel;
using Dranetia.Phoenix.Common;

namespace VxMap.UI.ViewModels
{
    /// <summary>
    /// Expansion state for the three sections of the camera tooltip; each starts collapsed.
    /// </summary>
    public class CameraTooltipSettingsModel : NotifyPropertyChangedBase
    {
        private bool _isWatchedExpanded;
        private bool _isTagsExpanded;
        private bool _isDetailsExpanded;

        /// <summary>
        /// Kept only in this instance's fields, unlike the settings-backed flags of
        /// CameraInfoViewModel, so the state is lost with the instance.
        /// </summary>
        public bool IsWatchedExpanded
        {
            get => _isWatchedExpanded;
            set => Set(ref _isWatchedExpanded, value);
        }

        public bool IsTagsExpanded
        {
            get => _isTagsExpanded;
            set => Set(ref _isTagsExpanded, value);
        }

        public bool IsDetailsExpanded
        {
            get => _isDetailsExpanded;
            set => Set(ref _isDetailsExpanded, value);
        }
    }
}
