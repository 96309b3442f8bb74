using System.Runtime.CompilerServices;

namespace Dranetia.Phoenix.Common.Logging
{
    /// <summary>
    /// Where a call comes from, for the logs of a call that passes it on.
    /// </summary>
    public static class CallerExtensions
    {
        /// <summary>The name of the calling member.</summary>
        public static string GetMethodName(this object caller, [CallerMemberName] string memberName = null) => memberName;
    }
}
