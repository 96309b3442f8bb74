using System;

namespace Dranetia.Phoenix.Common.Extensions
{
    public static class UriExtensions
    {
        /// <summary>
        /// The address as it was given: Uri.ToString() unescapes characters such as %20, which changes what the shell or
        /// a server receives.
        /// </summary>
        public static string ToUncorruptedString(this Uri uri) => uri?.OriginalString;
    }
}
