/*
 * Turns a playback command feedback value into the DrawingImage shown for it. The value is looked
 * up in a fixed table of resource keys, and that key is then resolved against the application-wide
 * resources. Values absent from the table, such as None, and values that cannot be read as
 * feedback at all both give null, so the bound image shows nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;

namespace Dranetia.Phoenix.UI.Cell.Playback
{
    public class PlaybackFeedbackToImageConverter : IValueConverter
    {
        /// <summary>
        /// Each entry pairs one feedback value with the key of an image resource expected in the
        /// application resources; supporting another feedback value means adding both an entry here
        /// and that resource. None has no entry.
        /// </summary>
        private static readonly Dictionary<PlaybackCommandFeedback, string> _feedbackKeys =
            new Dictionary<PlaybackCommandFeedback, string>
            {
                {PlaybackCommandFeedback.Bookmark, "KeyFeedbackBookmarkImage"},
                {PlaybackCommandFeedback.FastReverse128, "KeyFeedbackFastReverse128Image"},
                {PlaybackCommandFeedback.FastReverse64, "KeyFeedbackFastReverse64Image" },
                {PlaybackCommandFeedback.FastReverse32, "KeyFeedbackFastReverse32Image" },
                {PlaybackCommandFeedback.FastReverse16, "KeyFeedbackFastReverse16Image"},
                {PlaybackCommandFeedback.FastReverse8, "KeyFeedbackFastReverse8Image" },
                {PlaybackCommandFeedback.FastReverse4, "KeyFeedbackFastReverse4Image" },
                {PlaybackCommandFeedback.FastReverse2, "KeyFeedbackFastReverse2Image" },
                {PlaybackCommandFeedback.FastReverse, "KeyFeedbackFastReverse1Image" },
                {PlaybackCommandFeedback.FrameReverse, "KeyFeedbackFrameReverseImage"},
                {PlaybackCommandFeedback.Play, "KeyFeedbackPlayImage"},
                {PlaybackCommandFeedback.Pause, "KeyFeedbackPauseImage" },
                {PlaybackCommandFeedback.FrameForward, "KeyFeedbackFrameForwardImage" },
                {PlaybackCommandFeedback.FastForward1_8, "KeyFeedbackFastForwardEighthImage" },
                {PlaybackCommandFeedback.FastForward1_4, "KeyFeedbackFastForwardQuarterImage" },
                {PlaybackCommandFeedback.FastForward1_2, "KeyFeedbackFastForwardHalfImage" },
                {PlaybackCommandFeedback.FastForward2, "KeyFeedbackFastForward2Image"},
                {PlaybackCommandFeedback.FastForward4, "KeyFeedbackFastForward4Image" },
                {PlaybackCommandFeedback.FastForward8, "KeyFeedbackFastForward8Image" },
                {PlaybackCommandFeedback.FastForward16, "KeyFeedbackFastForward16Image"},
                {PlaybackCommandFeedback.FastForward32, "KeyFeedbackFastForward32Image" },
                {PlaybackCommandFeedback.FastForward64, "KeyFeedbackFastForward64Image" },
                {PlaybackCommandFeedback.FastForward128, "KeyFeedbackFastForward128Image" },
                {PlaybackCommandFeedback.Play_Live, "KeyFeedbackGoLiveImage" },
                {PlaybackCommandFeedback.Record, "KeyFeedbackRecordStartImage" },
                {PlaybackCommandFeedback.RecordStop, "KeyFeedbackRecordStopImage" },
                {PlaybackCommandFeedback.JumpBack_Hour, "KeyFeedbackJumpBack1HourImage" },
                {PlaybackCommandFeedback.JumpBack_Thirty_Minutes, "KeyFeedbackJumpBack30MinutesImage" },
                {PlaybackCommandFeedback.JumpBack_Minute, "KeyFeedbackJumpBack1MinuteImage"},
                {PlaybackCommandFeedback.JumpBack_Thirty_Seconds, "KeyFeedbackJumpBack30SecondsImage" },
                {PlaybackCommandFeedback.JumpForward_Thirty_Seconds, "KeyFeedbackJumpForward30SecondsImage" },
                {PlaybackCommandFeedback.JumpForward_Minute, "KeyFeedbackJumpForward1MinuteImage" },
                {PlaybackCommandFeedback.JumpForward_Thirty_Minutes, "KeyFeedbackJumpForward30MinutesImage" },
                {PlaybackCommandFeedback.JumpForward_Hour, "KeyFeedbackJumpForward1HourImage" },
                {PlaybackCommandFeedback.InstantReplay, "KeyFeedbackNextClipImage"},
                {PlaybackCommandFeedback.ShowPreviousClip, "KeyFeedbackPreviousClipImage" }
            };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starts at None so the variable is assigned before the try block; a failed cast
            // returns before it is read.
            var feedback = PlaybackCommandFeedback.None;
            DrawingImage img = null;

            try
            {
                // A null or non-enum value makes this unboxing throw, which is logged and turned
                // into a null result.
                feedback = (PlaybackCommandFeedback) value;
            }
            catch (Exception e)
            {
                Log.DebugException(e);
                return null;
            }

            // For example, Pause maps to KeyFeedbackPauseImage and the resource under that key is
            // returned. A key missing from the resources gives null, while a resource of another
            // type makes the DrawingImage cast throw.
            if (_feedbackKeys.ContainsKey(feedback))
                img = (DrawingImage)Application.Current.Resources[_feedbackKeys[feedback]];

            return img;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: an image cannot be turned back into a feedback value.
            throw new NotSupportedException();
        }
    }
}
