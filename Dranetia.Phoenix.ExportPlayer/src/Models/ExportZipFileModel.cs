using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Dranetia.Phoenix.ExportPlayer.DataTypes;
using Dranetia.Phoenix.ExportPlayer.Services.FileParser.Parsers;

namespace Dranetia.Phoenix.ExportPlayer.Models
{
    /// <summary>
    /// An export archive as the client downloads it (a .zip of the clip files and their clip list): the player
    /// checks its signature, unpacks it to a temporary folder and reads the clip lists at its top.
    /// The signature is the entry <see cref="SIGNATURE_ENTRY"/>, one line per other entry in sha256sum form
    /// ("hex-digest  entry-name"); the export is tamper free when it lists every other entry with its digest.
    /// </summary>
    public class ExportZipFileModel : IParser
    {
        public enum TamperValidationResult
        {
            TamperFree,
            PossiblyTampered,
            SignatureMissing
        }

        private const string SIGNATURE_ENTRY = "signature.sha256";

        public List<FileMetadata> Clips { get; } = new List<FileMetadata>();

        public TamperValidationResult TamperValidation { get; private set; }

        public Task Open(FileInfo info)
        {
            return Task.Run(async () =>
            {
                var folder = Path.Combine(Path.GetTempPath(), "Export Player", Guid.NewGuid().ToString("N"));
                using (var archive = ZipFile.OpenRead(info.FullName))
                {
                    TamperValidation = Validate(archive);
                    archive.ExtractToDirectory(folder);
                }

                foreach (var clipList in Directory.GetFiles(folder, "*.xml"))
                {
                    var parser = new ClipListParser();
                    await parser.Open(new FileInfo(clipList));
                    Clips.AddRange(parser.Clips);
                }
            });
        }

        private static TamperValidationResult Validate(ZipArchive archive)
        {
            var signature = archive.GetEntry(SIGNATURE_ENTRY);
            if (signature == null)
            {
                return TamperValidationResult.SignatureMissing;
            }

            var signed = new Dictionary<string, string>();
            using (var reader = new StreamReader(signature.Open()))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var parts = line.Split(new[] { ' ' }, 2);
                    if (parts.Length == 2)
                    {
                        // sha256sum marks a name read in binary mode with '*'.
                        signed[parts[1].TrimStart(' ', '*')] = parts[0].ToLowerInvariant();
                    }
                }
            }

            var files = archive.Entries.Where(entry => entry.Name.Length > 0 && entry != signature).ToList();
            var intact = files.Count == signed.Count && files.All(entry =>
                signed.TryGetValue(entry.FullName, out var digest) && digest == Digest(entry));
            return intact ? TamperValidationResult.TamperFree : TamperValidationResult.PossiblyTampered;
        }

        private static string Digest(ZipArchiveEntry entry)
        {
            using (var sha = SHA256.Create())
            using (var stream = entry.Open())
            {
                return string.Concat(sha.ComputeHash(stream).Select(b => b.ToString("x2")));
            }
        }
    }
}
