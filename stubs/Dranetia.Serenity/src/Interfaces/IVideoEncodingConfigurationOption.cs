// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Resources;

    /// <summary>What a stream's encoder can be set to in one format.</summary>
    public interface IVideoEncodingConfigurationOption
    {
        bool CanConfigureFramerate { get; }

        bool CanConfigureGop { get; }

        bool CanConfigureProfile { get; }

        bool CanConfigureRateControl { get; }

        bool CanConfigureResolution { get; }

        List<float> FramerateOptions { get; }

        int? MaxBitrate { get; }

        int? MinBitrate { get; }

        int? MaxGop { get; }

        int? MinGop { get; }

        List<EncoderProfile> ProfileOptions { get; }

        List<string> RateControlOptions { get; }

        List<SerResolution> ResolutionOptions { get; }
    }
}
