/*
 * Sync-playback VCR controls view model that only hands the jump-to popup model to its base.
 */
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.UI.Playback;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    public class SyncVcrControlsViewModel : VcrControlsViewModelBase
    {
        public SyncVcrControlsViewModel(JumpToPopupViewModel jumpToPopupModel) : base(jumpToPopupModel) { }
    }
}
