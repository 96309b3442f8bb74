/*
 * The static constructor builds one Intel and one Nvidia graphics driver hack the first time the
 * class is touched, so calling Load only triggers that construction.
 */
namespace Dranetia.Phoenix.UI.Tucson.Core.EvoHacks
{
    internal static class EvoHackDriverLoader
    {
        private static readonly IntelGraphicsDriverEvoHack _intelHack;
        private static readonly NvidiaGraphicsDriverHack _nvidiaHack;

        static EvoHackDriverLoader()
        {
            _intelHack = new IntelGraphicsDriverEvoHack();
            _nvidiaHack = new NvidiaGraphicsDriverHack();
        }

        internal static void Load()
        {
        }
    }
}
