/*
 * Supplies fixed help document locations. HelpPath is a relative path with a {0} format slot, so
 * callers must fill it through string.Format before it names an actual file.
 */
using Dranetia.Phoenix.Common.Util;

namespace Dranetia.Phoenix.DrareDor.Utils
{
    internal class HelpFileLocations : IHelpFileLocations
    {
        #region Constructor
        public HelpFileLocations( )
        {
        }
        #endregion

        #region Properties
        public string HelpPath
        {
            get { return @"Resources\Help\VxToolbox.{0}.pdf"; }
        }

        public string DeviceShortcutHelpPath
        {
            get { return ""; }
        }

        #endregion
    }
}
