using System.Diagnostics;
using System.Globalization;
using System.IO;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.Util
{
    /// <summary>
    /// Opens the help document that <see cref="IHelpFileLocations.HelpPath"/> names (its {0} is the language), in the
    /// user interface language when the program ships it, else in English.
    /// </summary>
    public class HelpHelper : IHelpHelper
    {
        private readonly IHelpFileLocations _locations;

        public HelpHelper(IHelpFileLocations locations)
        {
            _locations = locations;
        }

        public void ShowHelp()
        {
            string path = FindHelpFile(CultureInfo.CurrentUICulture);
            if (path == null)
            {
                Log.Warn("No help document found for " + _locations.HelpPath);
                return;
            }
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }

        /// <summary>The help document for the culture, its language, or English, whichever exists first.</summary>
        public string FindHelpFile(CultureInfo culture)
        {
            foreach (var language in new[] { culture.Name, culture.TwoLetterISOLanguageName, "en" })
            {
                string path = Path.Combine(CommonDirectories.AppDirectory, string.Format(_locations.HelpPath, language));
                if (File.Exists(path))
                {
                    return path;
                }
            }
            return null;
        }
    }
}
