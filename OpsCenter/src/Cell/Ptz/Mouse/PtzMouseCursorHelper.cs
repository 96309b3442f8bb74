/*
 * Builds, once per process, a lookup from each PtzDirection handled here to the cursor shown while
 * dragging the camera that way, and returns the cursor for a requested direction. The static
 * constructor fills the dictionary on first use of the class. It creates each cursor from a
 * DrawingImage found in the current application's resources and maps NONE to the standard arrow.
 */
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Windows;
using System.Windows;
using System.Windows.Input;
using Dranetia.Phoenix.UI.Util;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Mouse
{
    public static class PtzMouseCursorHelper
    {
        /// <summary>
        /// Filled only in the static constructor and only read afterwards.
        /// </summary>
        private static Dictionary<PtzDirection, Cursor> _directionCursors;

        /// <summary>
        /// Runs once, before the first call to GetCursorForMousePtzBasedOnDirection. If it throws,
        /// for instance because Application.Current is null or a resource key is absent, every
        /// later use of the class throws TypeInitializationException.
        /// </summary>
        static PtzMouseCursorHelper()
        {
            _directionCursors = new Dictionary<PtzDirection, Cursor>();

            LoadDirectionCursors();
        }

        /// <summary>
        /// Adds seventeen entries: sixteen compass directions plus NONE. Dictionary.Add throws on a
        /// repeated key, so each direction may appear only once here.
        /// </summary>
        private static void LoadDirectionCursors()
        {
            // FindResource throws when the key is missing. The as cast yields null when the
            // resource is not a DrawingImage, and CreateCursor then receives that null.
            var cursor = CursorHelper.CreateCursor(System.Windows.Application.Current.FindResource("CursorDragEImage") as System.Windows.Media.DrawingImage, 22, 9);
            _directionCursors.Add(PtzDirection.E, cursor);

            cursor = CursorHelper.CreateCursor(System.Windows.Application.Current.FindResource("CursorDragEneImage") as System.Windows.Media.DrawingImage, 22, 4);
            _directionCursors.Add(PtzDirection.ENE, cursor);
            
            cursor = CursorHelper.CreateCursor(System.Windows.Application.Current.FindResource("CursorDragNeImage") as System.Windows.Media.DrawingImage, 19, 1);
            _directionCursors.Add(PtzDirection.NE, cursor);

            cursor = CursorHelper.CreateCursor(System.Windows.Application.Current.FindResource("CursorDragNneImage") as System.Windows.Media.DrawingImage, 12, 1);
            _directionCursors.Add(PtzDirection.NNE, cursor);

            cursor = CursorHelper.CreateCursor(System.Windows.Application.Current.FindResource("CursorDragNImage") as System.Windows.Media.DrawingImage, 9, 1);
            _directionCursors.Add(PtzDirection.N, cursor);

            cursor = CursorHelper.CreateCursor(System.Windows.Application.Current.FindResource("CursorDragNnwImage") as System.Windows.Media.DrawingImage, 5, 1);
            _directionCursors.Add(PtzDirection.NNW, cursor);

            cursor = CursorHelper.CreateCursor(System.Windows.Application.Current.FindResource("CursorDragNwImage") as System.Windows.Media.DrawingImage, 0, 0);
            _directionCursors.Add(PtzDirection.NW, cursor);

            cursor = CursorHelper.CreateCursor(System.Windows.Application.Current.FindResource("CursorDragWnwImage") as System.Windows.Media.DrawingImage, 1, 4);
            _directionCursors.Add(PtzDirection.WNW, cursor);

            cursor = CursorHelper.CreateCursor(System.Windows.Application.Current.FindResource("CursorDragWImage") as System.Windows.Media.DrawingImage, 0, 9);
            _directionCursors.Add(PtzDirection.W, cursor);

            cursor = CursorHelper.CreateCursor(System.Windows.Application.Current.FindResource("CursorDragWswImage") as System.Windows.Media.DrawingImage, 1, 13);
            _directionCursors.Add(PtzDirection.WSW, cursor);

            cursor = CursorHelper.CreateCursor(System.Windows.Application.Current.FindResource("CursorDragSwImage") as System.Windows.Media.DrawingImage, 1, 18);
            _directionCursors.Add(PtzDirection.SW, cursor);

            cursor = CursorHelper.CreateCursor(System.Windows.Application.Current.FindResource("CursorDragSswImage") as System.Windows.Media.DrawingImage, 5, 21);
            _directionCursors.Add(PtzDirection.SSW, cursor);

            cursor = CursorHelper.CreateCursor(System.Windows.Application.Current.FindResource("CursorDragSImage") as System.Windows.Media.DrawingImage, 9, 22);
            _directionCursors.Add(PtzDirection.S, cursor);

            cursor = CursorHelper.CreateCursor(System.Windows.Application.Current.FindResource("CursorDragSseImage") as System.Windows.Media.DrawingImage, 12, 22);
            _directionCursors.Add(PtzDirection.SSE, cursor);

            cursor = CursorHelper.CreateCursor(System.Windows.Application.Current.FindResource("CursorDragSeImage") as System.Windows.Media.DrawingImage, 19, 19);
            _directionCursors.Add(PtzDirection.SE, cursor);

            cursor = CursorHelper.CreateCursor(System.Windows.Application.Current.FindResource("CursorDragEseImage") as System.Windows.Media.DrawingImage, 22, 12);
            _directionCursors.Add(PtzDirection.ESE, cursor);
            
            // NONE needs an entry because GetDirectionForAngle returns it for angles outside all
            // of its sectors.
            _directionCursors.Add(PtzDirection.NONE, Cursors.Arrow);
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for any PtzDirection value that has no entry.
        /// </summary>
        public static Cursor GetCursorForMousePtzBasedOnDirection(PtzDirection direction)
        {
            return _directionCursors[direction];
        }
    }
}
