/*
 * Registry-backed option for the translucent selection rectangle: the ListviewAlphaSelect value
 * under the shared REGKEY_CONTROLPANEL_EXPLORER_ADVANCED subkey, with 0 as the optimal value. The
 * class only names the key, value and target; access goes through the injected registry utilities
 * passed to the RegistryPerformanceOption base.
 */
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Windows.Registry;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options
{
    /// <summary>
    /// Translucent selection rectangle 0x00000000 --> ListviewAlphaSelect
    ///
    /// Set all to false.
    /// </summary>
    public class ShowTranslucentSelectionRectangle : RegistryPerformanceOption
    {
        private const string REGVALUE_LISTVIEWALPHASELECT = "ListviewAlphaSelect";
        private const int OPTIMAL_LISTVIEWALPHASELECT = 0;

        protected override string SubKey
        {
            get { return REGKEY_CONTROLPANEL_EXPLORER_ADVANCED; }
        }

        protected override string ValueName
        {
            get { return REGVALUE_LISTVIEWALPHASELECT; }
        }

        public override int OptimalValue
        {
            get { return OPTIMAL_LISTVIEWALPHASELECT; }
        }

        public ShowTranslucentSelectionRectangle(IRegistryUtils registryUtils)
            : base(registryUtils)
        {
        }
    }
}
