using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using Dranetia.Phoenix.ExportPlayer.Models;
using static Dranetia.Phoenix.ExportPlayer.Models.ExportZipFileModel;

namespace Dranetia.Phoenix.ExportPlayer.Tests
{
    /// <summary>
    /// Opening an export archive: its clips are read from the clip list inside, and its signature decides the
    /// tamper check's outcome.
    /// </summary>
    public class ExportZipFileTests
    {
        // Whichever class runs first lets Mono resolve the player's WPF-typed members (a failed load is not retried).
        static ExportZipFileTests()
        {
            TestSupport.PresentationCoreSignatures.Resolve();
            TestSupport.PresentationFrameworkSignatures.Resolve();
        }

        private const string CLIP_LIST =
            "<ArrayOfFileMetadata><FileMetadata><CameraName>Lobby</CameraName><StartTime>2026-12-01T10:00:00</StartTime>" +
            "<EndTime>2026-12-01T10:05:00</EndTime><FilePath>lobby.mkv</FilePath></FileMetadata></ArrayOfFileMetadata>";

        [Fact]
        public async Task AnExportIsTamperFreeOnlyWhileItsSignatureListsEveryFileUnchanged()
        {
            var zip = await OpenExport("video", sign: true);
            Assert.Equal(TamperValidationResult.TamperFree, zip.TamperValidation);
            var clip = zip.Clips.Single();
            Assert.Equal("Lobby", clip.CameraName);
            Assert.Equal("video", File.ReadAllText(clip.FilePath));

            Assert.Equal(TamperValidationResult.PossiblyTampered, (await OpenExport("video", sign: true, changedVideo: "videx")).TamperValidation);
            Assert.Equal(TamperValidationResult.SignatureMissing, (await OpenExport("video", sign: false)).TamperValidation);
        }

        private static async Task<ExportZipFileModel> OpenExport(string video, bool sign, string changedVideo = null)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
            using (var archive = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                Add(archive, "clips.xml", CLIP_LIST);
                Add(archive, "lobby.mkv", changedVideo ?? video);
                if (sign)
                {
                    Add(archive, "signature.sha256", $"{Digest(CLIP_LIST)}  clips.xml\n{Digest(video)} *lobby.mkv\n");
                }
            }

            var zip = new ExportZipFileModel();
            await zip.Open(new FileInfo(path));
            File.Delete(path);
            return zip;
        }

        private static void Add(ZipArchive archive, string name, string text)
        {
            using (var writer = new StreamWriter(archive.CreateEntry(name).Open()))
            {
                writer.Write(text);
            }
        }

        private static string Digest(string text)
        {
            using (var sha = SHA256.Create())
            {
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }
    }
}
