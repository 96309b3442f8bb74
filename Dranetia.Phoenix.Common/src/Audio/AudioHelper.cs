using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.Common.Audio
{
    /// <summary>
    /// Maps the content type of a sound that the server sends to the extension of the file it is saved in.
    /// </summary>
    public static class AudioHelper
    {
        private static readonly Dictionary<string, string> Extensions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "audio/wav", ".wav" },
            { "audio/wave", ".wav" },
            { "audio/x-wav", ".wav" },
            { "audio/vnd.wave", ".wav" },
            { "audio/mpeg", ".mp3" },
            { "audio/mp3", ".mp3" },
            { "audio/x-ms-wma", ".wma" },
            { "audio/mp4", ".m4a" },
            { "audio/aac", ".aac" }
        };

        /// <summary>
        /// The extension with its dot (".wav"), or null for a type that is not a known sound; parameters after a
        /// ';' are ignored.
        /// </summary>
        public static string ContentTypeToFileExtension(string contentType)
        {
            if (string.IsNullOrWhiteSpace(contentType))
            {
                return null;
            }
            var mediaType = contentType.Split(';')[0].Trim();
            string extension;
            return Extensions.TryGetValue(mediaType, out extension) ? extension : null;
        }
    }
}
