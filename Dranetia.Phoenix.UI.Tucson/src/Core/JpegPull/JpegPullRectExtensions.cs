/*
 * Treats a rectangle as cropped when its width or height differs from 1 by more than 0.01. For
 * example, a width of 0.995 is not cropped, but 0.98 is.
 */
using System;
using System.Windows;

namespace Dranetia.Phoenix.UI.Tucson.Core.JpegPull
{
    public static class JpegPullRectExtensions
    {
        private const double IS_CROPPED_TOLERANCE = .01;

        public static bool IsCropped(this Rect bounds)
        {
            return Math.Abs(bounds.Width - 1) > IS_CROPPED_TOLERANCE || Math.Abs(bounds.Height - 1) > IS_CROPPED_TOLERANCE;
        }
    }
}
