/*
 * Checks a deserialized manifest field by field, in this order: Id, Key, Name, AssemblyPath and
 * Version. Each check throws InvalidOperationException on failure. Validate stops at the first
 * failure, logs it and returns the shared invalid sentinel; otherwise it returns the same manifest
 * object unchanged.
 */
using Framework.Logging;
using Framework.Models;
using System;
using Common.IO;

namespace Framework.Services
{
    internal class Validator
    {
        private readonly IFileIO _fileIO;
        private readonly ILogger _logger;

        internal Validator(IFileIO fileIO, ILogger logger)
        {
            _fileIO = fileIO;
            _logger = logger;
        }

        internal LayerManifest Validate(LayerManifest external)
        {
            LayerManifest returnManifest = external;
            try
            {
                HasValidId(external);
                HasValidKey(external);
                HasValidName(external);
                HasValidAssemblyPath(external);
                HasValidVersion(external);
            }
            catch (InvalidOperationException e)
            {
                // Only InvalidOperationException is caught here; other exception types propagate
                // to the caller.
                _logger.Log(e);
                returnManifest = LayerManifest.InvalidManifest;
            }
            return returnManifest;
        }

        private void HasValidVersion(LayerManifest external)
        {
            if (string.IsNullOrWhiteSpace(external.Version))
            {
                throw new InvalidOperationException("No version");
            }
        }

        /// <summary>
        /// Virtual, like HasValidKey, so a subclass can change this rule.
        /// </summary>
        protected virtual void HasValidId(LayerManifest external)
        {
            if (string.IsNullOrWhiteSpace(external.Id))
            {
                throw new InvalidOperationException("No Id");
            }

            Guid result;
            // Beyond being non-blank, the Id must parse as a GUID, so "layer-1" fails while a
            // hyphenated 32-hex-digit value passes.
            if (!Guid.TryParse(external.Id, out result)) throw new InvalidOperationException("Id is not a valid guid");
        }

        protected virtual void HasValidKey(LayerManifest external)
        {
            if (string.IsNullOrWhiteSpace(external.Key))
            {
                throw new InvalidOperationException("No key");
            }
        }

        private void HasValidName(LayerManifest external)
        {
            if (string.IsNullOrWhiteSpace(external.Name))
            {
                throw new InvalidOperationException("No Name.");
            }
        }

        private void HasValidAssemblyPath(LayerManifest external)
        {
            // Only null or empty is rejected here; a whitespace path goes on to the existence
            // check.
            if (string.IsNullOrEmpty(external.AssemblyPath))
            {
                throw new InvalidOperationException("No Assembly path.");
            }

            // By this point Discoverer has already made the path absolute, relative to the
            // manifest's folder.
            if (!_fileIO.FileExists(external.AssemblyPath))
            {
                throw new InvalidOperationException($"Assembly path {external.AssemblyPath} does not exist");
            }
        }
    }
}
