using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Screen = System.Windows.Forms.Screen;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>Small helpers of the client's window placement, lists, user names, keys and exceptions.</summary>
    public static class ClientExtensions
    {
        /// <summary>
        /// The rectangle of the given share of the bounds' width and height, centred in them (a share above 1 is read
        /// as a percentage).
        /// </summary>
        public static Rectangle GetPercentageOfRect(this Rectangle bounds, double share)
        {
            if (share > 1)
            {
                share /= 100;
            }

            var width = (int)(bounds.Width * share);
            var height = (int)(bounds.Height * share);
            return new Rectangle(bounds.Left + (bounds.Width - width) / 2, bounds.Top + (bounds.Height - height) / 2, width, height);
        }

        /// <summary>How much of the window (in percent of its area) the other window covers.</summary>
        public static double GetOverlappedAreaAsPercentage(this Window window, Window other)
        {
            var area = window.ActualWidth * window.ActualHeight;
            if (other == null || area <= 0)
            {
                return 0;
            }

            var overlap = Rect.Intersect(new Rect(window.Left, window.Top, window.ActualWidth, window.ActualHeight),
                new Rect(other.Left, other.Top, other.ActualWidth, other.ActualHeight));
            return overlap.IsEmpty ? 0 : overlap.Width * overlap.Height * 100 / area;
        }

        /// <summary>Whether the two windows are mostly on the same screen.</summary>
        public static bool IsOnSameScreen(this Window window, Window other) =>
            Equals(ScreenOf(window).DeviceName, ScreenOf(other).DeviceName);

        private static Screen ScreenOf(Window window) =>
            Screen.FromRectangle(new Rectangle((int)window.Left, (int)window.Top, (int)window.ActualWidth, (int)window.ActualHeight));

        /// <summary>Whether the list's item type (its indexer's type) is the type or derives from it.</summary>
        public static bool IsListOf(this IList list, Type type) =>
            list != null && type.IsAssignableFrom(list.GetType().GetProperty("Item")?.PropertyType ?? typeof(object));

        /// <summary>The user name without the local domain (".\" or "local\" before it, "@local" after it).</summary>
        public static string RemoveLocalDomain(this string userName)
        {
            if (string.IsNullOrEmpty(userName))
            {
                return userName;
            }

            foreach (var prefix in new[] { @".\", @"local\" })
            {
                if (userName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    return userName.Substring(prefix.Length);
                }
            }

            return userName.EndsWith("@local", StringComparison.OrdinalIgnoreCase) ? userName.Substring(0, userName.Length - 6) : userName;
        }

        /// <summary>Whether the key is a digit key, of the main keys or of the number pad.</summary>
        public static bool IsNumberKey(this Key key) => (key >= Key.D0 && key <= Key.D9) || (key >= Key.NumPad0 && key <= Key.NumPad9);

        /// <summary>The innermost exception that the exception wraps (itself when it wraps none).</summary>
        public static Exception GetInnerMostException(this Exception exception)
        {
            while (exception?.InnerException != null)
            {
                exception = exception.InnerException;
            }

            return exception;
        }
    }
}
