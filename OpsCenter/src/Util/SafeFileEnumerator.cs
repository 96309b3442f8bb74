/*
 * Enumerates directories or files recursively and treats a folder that raises
 * UnauthorizedAccessException as empty, so one denied folder does not stop the whole search.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.UI.Util
{
    public static class SafeFileEnumerator
    {
        /// <summary>
        /// Wrapper class to handle exceptions
        /// </summary>
        public static IEnumerable<string> EnumerateDirectories(string parentDirectory, string searchPattern, SearchOption searchOpt)
        {
            try
            {
                var dirs = Enumerable.Empty<string>();
                // Recursion descends into every subdirectory whatever the pattern is, and each
                // subtree's matches come before the current folder's own: results under a\b
                // precede matches directly in a. Each recursive call has its own try, so a denied
                // subfolder drops only itself.
                if (searchOpt == SearchOption.AllDirectories)
                {
                    dirs = Directory.EnumerateDirectories(parentDirectory)
                                    .SelectMany(x => EnumerateDirectories(x, searchPattern, searchOpt));
                }
                return dirs.Concat(Directory.EnumerateDirectories(parentDirectory, searchPattern));
            }
            catch (UnauthorizedAccessException)
            {
                return Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// Wrapper class to to handle exceptions
        /// </summary>
        public static IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOpt)
        {
            try
            {
                var dirFiles = Enumerable.Empty<string>();
                // This is the same walk as EnumerateDirectories, but the pattern filters file
                // names; with TopDirectoryOnly only the matching files directly in path are
                // returned.
                if (searchOpt == SearchOption.AllDirectories)
                {
                    dirFiles = Directory.EnumerateDirectories(path)
                                        .SelectMany(x => EnumerateFiles(x, searchPattern, searchOpt));
                }
                return dirFiles.Concat(Directory.EnumerateFiles(path, searchPattern));
            }
            catch (UnauthorizedAccessException)
            {
                return Enumerable.Empty<string>();
            }
        }
    }
}
