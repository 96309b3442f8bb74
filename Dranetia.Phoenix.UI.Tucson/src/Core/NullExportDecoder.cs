/*
 * An IExportTo that accepts every call and does nothing. Add starts no export, never calls the
 * receiver and returns handle 0. All error, event and timestamp callbacks are ignored, and
 * OwnsHandle is false for any handle.
 */
using elnoVex;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Exceptions;
using tucsonErrors = elnoVex.Errors;

// ReSharper disable once CheckNamespace
namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public class NullExportDecoder : IExportTo
    {
        /// <summary>
        /// Each read creates a new NullTimestampProvider, so callers get distinct instances that
        /// all do nothing.
        /// </summary>
        public ITimestampProvider TimestampProvider => new NullTimestampProvider();

        public uint Add(string inputFile, string outputFile, IReceiveExportMessages receiver)
        {
            // 0 is handed back as the handle although nothing was added, and passing it to Delete
            // has no effect.
            return 0;
        }

        public void Delete(uint handle)
        {
            //do nothing
        }

        public void Dispose()
        {
            // Do nothing
        }

        public void OnTimestamp(uint handle, long timeInMs)
        {
            // Do nothing
        }

        public void OnVideoEvent(elnoVex.utils.VideoEvent eventType, uint handle)
        {
            // Do nothing
        }

        public void OnVxdError(string message, elnoVex.utils.VxdError data, uint handle)
        {
            // Do nothing
        }

        public void OnVxdFileIOError(uint handle, tucsonErrors.FileIOError error)
        {
            // Do nothing
        }

        public void OnVxdStreamError(uint handle, tucsonErrors.StreamError error)
        {
            // Do nothing
        }

        public bool OwnsHandle(uint handle)
        {
            // False for every handle, including the 0 returned by Add.
            return false;
        }
    }
}
