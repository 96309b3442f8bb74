using System;

namespace Dranetia.Phoenix.Common.Extensions
{
    public static class UriExtensions
    {
        /// <summary>
        /// The URI as it was given: Uri.ToString() unescapes it, which changes a path holding '%' or '#'.
        /// </summary>
        public static string ToUncorruptedString(this Uri uri) => uri.OriginalString;
    }
}
