// ReSharper disable once CheckNamespace
namespace Dranetia.Phoenix.EventViewer.Services.Serenity.Types
{
    using System;
    using System.Windows.Media.Imaging;
    using Dranetia.Serenity.Interfaces;

    /// <summary>
    /// Serenity clip wrapper
    /// </summary>
    internal class SerClip : ISerClip
    {
        /// <summary>
        /// Serenity clip
        /// </summary>
        private readonly Dranetia.Serenity.Interfaces.ISerClip _serClip;

        /// <summary>
        /// Initializes a new instance of the <see cref="SerClip"/> class.
        /// </summary>
        /// <param name="serClip">Serenity clip</param>
        public SerClip(Dranetia.Serenity.Interfaces.ISerClip serClip)
        {
            this._serClip = serClip;
        }

        /// <inheritdoc/>
        public DateTime StartTime
        {
            get
            {
                // The parse result is ignored. An unparsable string leaves whatever value the out
                // parameter received, now labelled UTC.
                Utils.UtcStringToDateTime(this._serClip.StartTime, out DateTime startTime);
                // The server string is UTC, so the kind is set explicitly to keep later
                // ToUniversalTime calls from shifting it.
                startTime = DateTime.SpecifyKind(startTime, DateTimeKind.Utc);
                return startTime;
            }
        }

        /// <inheritdoc/>
        public DateTime EndTime
        {
            get
            {
                Utils.UtcStringToDateTime(this._serClip.EndTime, out DateTime endTime);
                endTime = DateTime.SpecifyKind(endTime, DateTimeKind.Utc);
                return endTime;
            }
        }

        /// <inheritdoc/>
        public async System.Threading.Tasks.Task<BitmapSource> GetSnapshot(DateTime time)
        {
            // The 200 is passed through to the library call unchanged.
            return await this._serClip.GetSnapShotAsync(time, 200);
        }
    }
}
