/*
 * Names one registry setting, VisualFXSetting under the visual effects key, and the value 3 it
 * must hold to count as optimal; these three overrides are what the inherited registry base works
 * from.
 */
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Windows.Registry;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options
{
    public class VisualEffectsOption : RegistryPerformanceOption
    {
        private const string REGVALUE_VISUALEFFECTS = "VisualFXSetting";

        /// <summary>
        /// Value required for VisualFXSetting to count as optimal.
        /// </summary>
        private const int OPTIMAL_VISUALFXSETTING = 3;

        /// <summary>
        /// Unlike the taskbar and selection options, this reads from the visual effects key, not
        /// Explorer's advanced key.
        /// </summary>
        protected override string SubKey
        {
            get { return REGKEY_VISUALEFFECTS; }
        }

        protected override string ValueName
        {
            get { return REGVALUE_VISUALEFFECTS; }
        }

        public override int OptimalValue
        {
            get { return OPTIMAL_VISUALFXSETTING; }
        }

        public VisualEffectsOption(IRegistryUtils registryUtils) : base(registryUtils)
        {

        }
    }
}
