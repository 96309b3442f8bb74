/*
 * Picks the text for a video stats mode from four bound values: the selected source index, a
 * key-frame-only flag, the list of available streams and a live flag. The stream at that index is
 * looked up, and its ordinal picks a pair of live full-frame and key-frame strings. ChooseText
 * then returns one of that pair in live mode. In playback it returns a playback string shared by
 * every stream. Quaternary and unlisted ordinals are described by protocol instead: transcoded
 * RTSP at D1 or SIF resolution, or HTTP as JPEG pull. Anything else gets the unknown text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class StreamInfoToModeConverter : IMultiValueConverter
    {
        private const int NUM_VALUES = 4;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A binding with any other count throws ArgumentException instead of skipping the
            // update.
            if (values.Length != NUM_VALUES)
            {
                throw new ArgumentException($"{nameof(StreamInfoToModeConverter)} needs {NUM_VALUES} values.");
            }

            // The ?? true treats a null element the same as UnsetValue, so any null or unset input
            // leaves the target unchanged.
            if (values.Any(p => p?.Equals(DependencyProperty.UnsetValue) ?? true))
            {
                return Binding.DoNothing;
            }

            // SerDataInterface should not be null because that should be gated by the PlaybackStarted/LiveStarted/IsEmpty gates
            var currentVideoSourceIndex = System.Convert.ToInt32(values[0]);
            // The index and flag go through System.Convert, so convertible values are accepted.
            // values[3] is a direct unboxing cast and must be a boxed bool.
            var isKeyFrameOnlyMode = System.Convert.ToBoolean(values[1]);
            var availableStreams = values[2] as IReadOnlyList<ISerDataInterface>;
            var isLive = (bool) values[3];

            // ElementAtOrDefault gives null for an index outside the list, e.g. index 3 on a
            // two-stream list, which produces the unknown text.
            var serDataInterface = availableStreams.ElementAtOrDefault(currentVideoSourceIndex);
            if (serDataInterface == null)
            {
                return PhoenixStrings.VideoStatsModeUnknown;
            }

            switch (serDataInterface.Ordinal)
            {
                case StreamOrdinal.Primary:
                    return ChooseText(
                        isLive,
                        isKeyFrameOnlyMode,
                        PhoenixStrings.VideoStatsModePrimaryFullFrame,
                        PhoenixStrings.VideoStatsModePrimaryIFrame
                    );
                case StreamOrdinal.Secondary:
                    return ChooseText(
                        isLive,
                        isKeyFrameOnlyMode,
                        PhoenixStrings.VideoStatsModeSecondaryFullFrame,
                        PhoenixStrings.VideoStatsModeSecondaryIFrame
                    );
                case StreamOrdinal.Tertiary:
                    return ChooseText(
                        isLive,
                        isKeyFrameOnlyMode,
                        PhoenixStrings.VideoStatsModeTertiaryFullFrame,
                        PhoenixStrings.VideoStatsModeTertiaryIFrame
                    );
                case StreamOrdinal.Quaternary:
                // Quaternary shares the default branch, so its text depends on protocol and
                // transcoding rather than on its ordinal.
                default:
                    // A transcoded RTSP stream whose resolution is neither D1 nor SIF passes both
                    // checks and ends at the unknown text. A non-transcoded RTSP stream also ends
                    // there.
                    if (serDataInterface.Protocol == StreamProtocol.Rtsp && serDataInterface.IsTranscoded)
                    {
                        if (serDataInterface.IsD1Resolution())
                        {
                            return ChooseText(
                                isLive,
                                isKeyFrameOnlyMode,
                                PhoenixStrings.VideoStatsModeD1FullFrame,
                                PhoenixStrings.VideoStatsModeD1IFrame
                            );
                        }
                        if (serDataInterface.IsSIFResolution())
                        {
                            return ChooseText(
                                isLive,
                                isKeyFrameOnlyMode,
                                PhoenixStrings.VideoStatsModeSIFFullFrame,
                                PhoenixStrings.VideoStatsModeSIFIFrame
                            );
                        }
                    }
                    else if (serDataInterface.Protocol == StreamProtocol.Http)
                    {
                        // The HTTP text ignores both the live flag and key-frame mode.
                        return PhoenixStrings.VideoStatsModeJpegPull;
                    }
                    return PhoenixStrings.VideoStatsModeUnknown;
            }
        }

        /// <summary>
        /// Example: isLive true with key-frame-only false returns liveFullFrameText. With isLive
        /// false both passed strings are ignored and only the playback wording for the key-frame
        /// flag is returned.
        /// </summary>
        private string ChooseText(bool isLive, bool isKeyFrameOnlyMode, string liveFullFrameText, string liveKeyFrameText)
        {
            return isLive ? (isKeyFrameOnlyMode ? liveKeyFrameText : liveFullFrameText) : GetPlaybackText(isKeyFrameOnlyMode);
        }

        private string GetPlaybackText(bool isKeyFrameOnlyMode)
        {
            return isKeyFrameOnlyMode ? PhoenixStrings.VideoStatsModePlaybackIFrame : PhoenixStrings.VideoStatsModePlaybackFullFrame;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
