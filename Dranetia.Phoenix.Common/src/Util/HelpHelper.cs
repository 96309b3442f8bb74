using System;
using System.Diagnostics;
using System.IO;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.Util
{
    /// <summary>Opens the program's help.</summary>
    public interface IHelpHelper
    {
        void ShowHelp();
    }

    /// <summary>Opens the help document of <see cref="IHelpFileLocations.HelpPath"/> in the program the system uses for it.</summary>
    public class HelpHelper : IHelpHelper
    {
        private readonly IHelpFileLocations _locations;

        public HelpHelper(IHelpFileLocations locations)
        {
            _locations = locations;
        }

        public void ShowHelp()
        {
            string path = _locations.HelpPath;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Log.Warn($"Help file not found: {path}");
                return;
            }
            try
            {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
            catch (Exception ex) when (ex is System.ComponentModel.Win32Exception || ex is InvalidOperationException)
            {
                Log.Warn($"Help file could not be opened: {path}", ex);
            }
        }
    }
}
