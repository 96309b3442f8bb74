using System.Runtime.CompilerServices;

namespace Dranetia.Phoenix.Common.Logging
{
    /// <summary>
    /// Where a call comes from, for the logs of a call that passes it on.
    /// </summary>
    public static class CallerExtensions
    {
        /// <summary>The calling method, named with its class ("Class.Method"), for the logs of the call it makes.</summary>
        public static string GetMethodName(this object caller, [CallerMemberName] string memberName = null) =>
            caller == null ? memberName : caller.GetType().Name + "." + memberName;
    }
}
