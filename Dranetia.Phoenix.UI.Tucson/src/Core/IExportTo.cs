/*
 * A disposable export manager. Add starts a job and returns a uint handle; Delete, OwnsHandle and
 * every callback identify the job by that handle. Timestamps, video events and errors arrive
 * through the On methods.
 */
using System;
using elnoVex.utils;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public interface IExportTo : IDisposable
    {
        /// <summary>
        /// Timestamp publisher
        /// </summary>
        ITimestampProvider TimestampProvider { get; }

        uint Add(string inputFile, string outputFile, IReceiveExportMessages receiver);
        void Delete(uint handle);
        void OnTimestamp(uint handle, long timeInMs);
        void OnVideoEvent(VideoEvent eventType, uint handle);
        void OnVxdError(string message, VxdError data, uint handle);
        void OnVxdStreamError(uint handle, elnoVex.Errors.StreamError error);
        void OnVxdFileIOError(uint handle, elnoVex.Errors.FileIOError error);
        bool OwnsHandle(uint handle);
    }
}
