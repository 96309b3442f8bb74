using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace PluginLogger
{
    /// <summary>
    /// The plug-in's log: named lines to the trace listeners of the process that hosts the plug-in.
    /// </summary>
    public class PluginLog
    {
        private readonly string _name;

        public PluginLog(string name)
        {
            _name = name;
        }

        public void TraceInformation(string message) => Trace.TraceInformation($"{_name}: {message}");

        public void TraceError(string message) => Trace.TraceError($"{_name}: {message}");

        public void TraceCritical(string message) => Trace.TraceError($"{_name}: CRITICAL {message}");

        public void TraceMethodCalled([CallerMemberName] string method = null) => Trace.TraceInformation($"{_name}: {method} called");
    }
}
