using System.Linq;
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

        /// <summary>What the script produced, e.g. the path of the geodatabase it made.</summary>
        public string Value { get; set; }

        /// <summary>The script exited with 0 and wrote no "error" line.</summary>
        public bool IsSuccessful => ExitCode == 0 && !StdErr.Any(line => line != null && line.StartsWith("error", System.StringComparison.OrdinalIgnoreCase));

        /// <summary>What the script reported as errors, one line each, for the error dialog.</summary>
        public string GetErrorMsg() => string.Join(System.Environment.NewLine, StdErr.Where(line => !string.IsNullOrWhiteSpace(line)));
    }
}
