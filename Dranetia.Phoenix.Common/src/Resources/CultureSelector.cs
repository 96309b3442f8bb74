using System.Globalization;
using System.Threading;

namespace Dranetia.Phoenix.Common.Resources
{
    /// <summary>
    /// Picks the culture of the program's texts at start: the user's UI culture, which the program then sets on
    /// its threads and on <see cref="PhoenixStrings.Culture"/>.
    /// </summary>
    public class CultureSelector
    {
        public CultureInfo SetCulture()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            return culture;
        }
    }
}
