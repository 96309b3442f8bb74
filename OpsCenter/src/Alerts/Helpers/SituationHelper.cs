/*
 * Stores situation audio clips as files in the temp directory, one file per situation type and
 * content type, and builds the situation lists used for alerts. SaveAudio writes a clip and
 * returns its path. GetAudioFilePath and GetAudioLastWriteTimeUtc find the same file by rebuilding
 * the path with the same rule, so the three methods must keep that rule identical. The list
 * methods turn the situations of one or several systems into SituationModel items; when several
 * systems are merged, items whose EventType matches are kept only once.
 */
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Audio;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using System;
using System.IO;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Interfaces;

using System.Linq;
using System.Threading.Tasks;



namespace Dranetia.Phoenix.UI.Alerts.Helpers
{
    public static class SituationHelper
    {
        /// <summary>
        /// Path.GetTempPath returns a path that ends with a directory separator, which is why plain
        /// concatenation below produces a valid file path.
        /// </summary>
        private static string AUDIO_DIRECTORY = Path.GetTempPath();

        public static String SaveAudio(byte[] bytes, string contentType, string typeName, IFileIO fileIO)
        {
            // Empty audio, or a blank content type or type name, returns null without touching the
            // disk.
            if (bytes.Length == 0 || String.IsNullOrWhiteSpace(contentType) || String.IsNullOrWhiteSpace(typeName))
            {
                Log.Debug("Invalid Parameter. Cannot set Audio.");
                return null;
            }

            // A content type that maps to a blank extension is logged in the else branch and ends
            // in null.
            var extension = AudioHelper.ContentTypeToFileExtension(contentType);
            if (!String.IsNullOrWhiteSpace(extension))
            {
                string type = typeName.RemoveIllegalPathCharacters();

                // For example, type "DoorForced" with mapped extension ".wav" gives the temp
                // directory plus "DoorForced.wav". Each type therefore reuses a single file name.
                string filePath = AUDIO_DIRECTORY + type + extension;

                try
                {
                    fileIO.WriteAllBytes(filePath, bytes);
                    return filePath;
                }
                catch (IOException exception)
                {
                    // A sharing violation, found by matching the exception message text, is
                    // treated as success. The existing file's path is returned, so the caller
                    // keeps using the copy already on disk.
                    if (exception.Message.ToLower().Contains("because it is being used by another process."))
                    {
                        Log.Debug("Cannot save the Audio File as it is in use. Returning existing audio path.");
                        return filePath;
                    }
                    // Any other I/O failure is logged and falls through to return null.
                    Log.DebugException(exception);
                }
                catch (Exception exception)
                {
                    Log.DebugException(exception);
                }
            }
            else
            {
                Log.DebugFormat("Invalid Content-Type: {0}", contentType);
            }

            return null;
        }

        /// <summary>
        /// Returns null when no saved file exists for the type, because the path lookup checks
        /// existence first.
        /// </summary>
        public static DateTime? GetAudioLastWriteTimeUtc(string contentType, string typeName)
        {
            string filePath = GetAudioFilePath(contentType, typeName);
            if (filePath != null)
                return File.GetLastWriteTimeUtc(filePath);

            return null;
        }

        /// <summary>
        /// Uses the same path rule as SaveAudio; the path of the file already saved for the type,
        /// or null when no such file exists.
        /// </summary>
        public static string GetAudioFilePath(string contentType, string typeName)
        {
            var extension = AudioHelper.ContentTypeToFileExtension(contentType);
            if (!String.IsNullOrWhiteSpace(extension))
            {
                string type = typeName.RemoveIllegalPathCharacters();
                string filePath = AUDIO_DIRECTORY + type + extension;
                if (File.Exists(filePath))
                    return filePath;
            }

            return null;
        }
           
        /// <summary>
        /// Example: ("Alarm", "12") gives "Alarm12"; if the source id has no value it gives
        /// "Alarm"; if the type has no value it gives an empty string.
        /// </summary>
        public static string GetSituationUniqueIdentifier(string situationType, string situationSourceId)
        {
            if (!situationType.HasValue())
                return String.Empty;

            if (!situationSourceId.HasValue())
                return situationType;

            return situationType + situationSourceId;
        }

        /// <summary>
        /// Select is deferred, so the models are only built when AddRange enumerates them. The
        /// display name falls back to SituationType when Name has no value.
        /// </summary>
        private static IEnumerable<SituationModel> GetSituationModels(IList<ISerSituation> serSituations) 
        {
            return serSituations.Select(situation => 
            {
                var situationName = situation.Name.HasValue() ? situation.Name : situation.SituationType;

                return new SituationModel(situationName, situation.SituationType);
            });
        }

        /// <summary>
        /// Overload for a single system: it keeps every model in the order returned, without
        /// removing duplicates.
        /// </summary>
        public static async Task<List<SituationModel>> GetSituationsWithDataSourceId(ISerSystem serSystem, bool forceReload)
        {
            var situationModels = new List<SituationModel>();

            var serSituations = await serSystem.GetSituationsWithDataSourceIdAsync(forceReload);
            situationModels.AddRange(GetSituationModels(serSituations));

            return situationModels;
        }

        /// <summary>
        /// Each system is queried in turn and awaited before the next one. The comparer keeps the
        /// first model seen for each EventType. HashSet order is unspecified, so the result order
        /// can differ from the query order.
        /// </summary>
        public static async Task<List<SituationModel>> GetSituationsWithDataSourceId(List<ISerSystem> serSystems, bool forceReload)
        {
            HashSet<SituationModel> situationModels = new HashSet<SituationModel>(new SituationModelComparer());

            foreach (var serSystem in serSystems)
            {
                var serSituations = await serSystem.GetSituationsWithDataSourceIdAsync(forceReload);
                situationModels.AddRange(GetSituationModels(serSituations));
            }

            return situationModels.ToList();
        }
    }

    /// <summary>
    /// Two models count as equal only by EventType, and the hash uses the same field so that equal
    /// models hash the same.
    /// </summary>
    internal class SituationModelComparer : IEqualityComparer<SituationModel>
    {

        public int GetHashCode(SituationModel x)
        {
            return x.EventType.GetHashCode();
        }

        public bool Equals(SituationModel x, SituationModel y)
        {
            return x.EventType == y.EventType;
        }
    }
}
