using System;
using System.Threading.Tasks;
using Dranetia.Serenity.Interfaces;
using SerVideoStreamSourceType = Dranetia.Serenity.Interfaces.VideoStreamSourceType;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>Writes a recorder's storage settings, as the recorder configuration window edits them, to the device.</summary>
    public static class ConfigVxStorageModelExtensions
    {
        /// <summary>Sets every edited value on the device's storage config and saves it; false when the device has none or the save fails.</summary>
        public static async Task<bool> SetConfigureVxStorageAsync(this ISerDevice device, ConfigVxStorageModel model)
        {
            var config = await device.GetConfigVxStorageAsync();
            if (config == null) return false;

            config.GapFiller = model.IsGapFillerEnabled;
            config.GapFillerAttempts = model.GapFillerAttempts;
            config.GapFillerDownloads = model.GapFillerDownloads;
            config.GapFillerInterval = model.GapFillerInterval;
            config.MaxOutboundBitrate = model.MaxOutboundBitrate;
            // The model counts days; the server counts hours.
            config.RetentionLimit = TimeSpan.FromDays(model.RetentionLimit).TotalHours;
            config.PruningThreshold = model.PruningThreshold.HasValue ? (int)TimeSpan.FromDays(model.PruningThreshold.Value).TotalHours : (int?)null;
            config.VideoStreamSource = ToSer(model.VideoStreamSource);
            if (config.IsVideoStreamSource2Supported) config.VideoStreamSource2 = ToSer(model.VideoStreamSource2);
            config.XCast = model.XCast.ToString().ToLowerInvariant();
            return (await config.SaveAsync())?.IsSuccess == true;
        }

        private static SerVideoStreamSourceType ToSer(VideoStreamSourceType type) =>
            Enum.TryParse(type.ToString(), out SerVideoStreamSourceType serType) ? serType : SerVideoStreamSourceType.None;
    }
}
