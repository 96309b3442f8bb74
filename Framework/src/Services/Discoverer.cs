/*
 * Finds layer manifests under a folder tree and validates them. DiscoverLayers first scans
 * recursively for files named by the ManifestFileName setting. It deserializes each file and
 * rewrites its AssemblyPath as an absolute path. It then passes every parsed manifest through
 * Validator. The returned list has one entry per parsed manifest, with failures replaced by the
 * shared invalid sentinel.
 */
using Framework.Logging;
using Framework.Models;
using System.Collections.Generic;
using System.IO;
using Common.IO;

namespace Framework.Services
{
    internal class Discoverer
    {
        private readonly IFileIO fileIO;
        private readonly ISerializer serializer;
        private readonly ILogger logger;
        private readonly Validator validator;
        private readonly string manifestFileName;

        internal Discoverer(IFileIO fileIO, ISerializer serializer, ILogger logger)
        {
            this.fileIO = fileIO;
            this.serializer = serializer;
            this.logger = logger;
            this.validator = new Validator(fileIO, logger);
            this.manifestFileName = Properties.Settings.Default.ManifestFileName;
        }

        internal List<LayerManifest> DiscoverLayers(string pathTolayers)
        {
            List<LayerManifest> manifests = ScanDirectoryForManifests(pathTolayers);

            var discovered = new List<LayerManifest>();
            foreach (var manifest in manifests)
            {
                // A manifest that fails validation stays in the list as
                // LayerManifest.InvalidManifest, so the list can hold that sentinel several times.
                discovered.Add(validator.Validate(manifest));
            }
            return discovered;
        }

        private List<LayerManifest> ScanDirectoryForManifests(string pathToLayers)
        {
            if (!fileIO.DirectoryExists(pathToLayers))
            {
                logger.Log($"{pathToLayers} does not exist");
                // A missing folder yields an empty list rather than an exception.
                return new List<LayerManifest>();
            }
            var results = new List<LayerManifest>();
            foreach (var file in fileIO.GetFiles(pathToLayers, manifestFileName, SearchOption.AllDirectories))
            {
                // Any exception while reading or resolving one file drops only that file, and
                // scanning continues with the next one.
                try
                {
                    var manifest = serializer.Deserialize<LayerManifest>(file);
                    var directory = fileIO.GetDirectoryName(file);
                    // AssemblyPath is taken relative to the manifest's folder: a manifest in
                    // layers\roads naming bin\Roads.dll resolves to the full path of
                    // layers\roads\bin\Roads.dll.
                    var fullPath = fileIO.GetFullPath(Path.Combine(directory, manifest.AssemblyPath));
                    logger.Log($"For {file} assembly {manifest.AssemblyPath} translates to {fullPath}.");
                    manifest.AssemblyPath = fullPath;
                    results.Add(manifest);
                }
                catch
                {
                }
            }
            return results;
        }
    }
}
