using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.ArcPy.Types
{
    /// <summary>
    /// What a Python script run printed, line by line, and the exit code of its process.
    /// </summary>
    public class PyResult
    {
        public List<string> StdOut { get; } = new List<string>();

        public List<string> StdErr { get; } = new List<string>();

        public int ExitCode { get; set; }
    }
}
