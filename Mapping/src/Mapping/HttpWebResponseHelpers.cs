/*
 * Adds an extension that reports whether an HTTP response status lies in the 2xx range.
 */
using System.Net;

namespace Mapping
{
    public static class HttpWebResponseHelpers
    {
        public static bool IsSuccessStatusCode(this HttpWebResponse response)
        {
            return (int)response.StatusCode >= 200 && (int)response.StatusCode < 300;
        }
    }
}
