/*
 * Registry-backed option for taskbar animations. It names the TaskbarAnimations value under the
 * same REGKEY_CONTROLPANEL_EXPLORER_ADVANCED subkey used by ShowTranslucentSelectionRectangle, and
 * reports 0 as the optimal value; no reading or writing happens here, as the registry utilities
 * are handed to the RegistryPerformanceOption base.
 */
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Windows.Registry;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options
{
    /// <summary>
    /// The NT setting allows disabling the taskbar animation.
    ///
    /// anim_taskbar --> "TaskbarAnimations"
    ///
    /// Set all to false.
    /// </summary>
    public class AnimateTaskBarAndStartMenuOption : RegistryPerformanceOption
    {
        private const string REGVALUE_TASKBARANIMATIONS = "TaskbarAnimations";

        private const int OPTIMAL_TASKBARANIMATIONS = 0;

        protected override string SubKey
        {
            get { return REGKEY_CONTROLPANEL_EXPLORER_ADVANCED; }
        }

        protected override string ValueName
        {
            get { return REGVALUE_TASKBARANIMATIONS; }
        }

        public override int OptimalValue
        {
            get { return OPTIMAL_TASKBARANIMATIONS; }
        }

        public AnimateTaskBarAndStartMenuOption(IRegistryUtils registryUtils)
            : base(registryUtils)
        {
        }
    }
}
